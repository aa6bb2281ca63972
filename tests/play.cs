/*
 * Plays the game for the tests as a player would: the start's levels run in the stand-in's frame
 * loop, and buttons are clicked where the last frame drew them.
 */
using System;
using System.Linq;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class play {

	// The title level, then a key: the main level runs.
	public static worldCtrl begin() {
		levels.register();
		frameLoop.quit = false;
		frameLoop.load(levels.title);
		frameLoop.key(KeyCode.Return);
		return world;
	}

	public static worldCtrl world { get { return GameObject.Find("00_worldCtrl").GetComponent<worldCtrl>(); } }

	public static string screen { get { return string.Join("\n", frameLoop.drawn.Select(d => d.text)); } }

	public static string status { get { return world.guiStatusTextObj.text; } }

	public static void button(string text) {
		Rect r = frameLoop.drawn.First(d => d.kind == "button" && d.text.StartsWith(text)).rect;
		frameLoop.click((int)(r.x + r.width / 2), (int)(r.y + r.height / 2));
	}

	// The building's button, then a click where it goes: the middle of the screen is the grid.
	public static void build(string text, int x = 512, int y = 384) {
		button(text);
		frameLoop.wait(25);
		frameLoop.click(x, y);
	}

	public static T[] all<T>(string tag) where T : Component {
		return GameObject.FindGameObjectsWithTag(tag).Select(g => g.GetComponent<T>()).ToArray();
	}

	// Runs frames until the condition holds, at most the given number.
	public static bool until(Func<bool> condition, int frames) {
		for (int i = 0; i < frames && !condition(); i++) frameLoop.wait(1);
		return condition();
	}

	// Runs to the end of each day and the frame in which the world handles it.
	public static void days(int count) {
		for (int i = 0; i < count; i++) {
			until(() => world.gameState == gameStates.endOfDay, 400);
			frameLoop.wait(1);
		}
	}
}
