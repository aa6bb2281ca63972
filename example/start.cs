/*
 * The start: does Unity's player's part. It registers the levels, loads the title and runs the
 * typed commands from standard input (wait N, click X Y, key NAME, show) until input ends or the
 * game quits.
 */
using System;
using UnityEngine;

public static class start {

	public static void Main() {
		levels.register();
		frameLoop.load(levels.title);
		string line;
		while (!frameLoop.quit && (line = Console.ReadLine()) != null) {
			string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
			if (words.Length == 0) continue;
			switch (words[0]) {
				case "wait":
					frameLoop.wait(int.Parse(words[1]));
					break;
				case "click":
					frameLoop.click(int.Parse(words[1]), int.Parse(words[2]));
					break;
				case "key":
					frameLoop.key(Enum.Parse<KeyCode>(words[1]));
					break;
				case "show":
					show();
					break;
				default:
					Console.WriteLine("unknown command: " + line);
					break;
			}
		}
	}

	// Each label and button of the last frame with its rectangle, then the status line.
	static void show() {
		foreach (var d in frameLoop.drawn) Console.WriteLine(d.kind + " " + d.rect + " " + d.text.Replace("\n", " "));
		GameObject status = GameObject.Find("guiStatusText");
		if (status && status.GetComponent<GUIText>().text != "") Console.WriteLine("status: " + status.GetComponent<GUIText>().text.Replace("\n", " "));
	}
}
