/*
 * The rules that the jobs rest on: the report, building, spawning, harvesting, pay, orders and
 * riot control, each played through the main level.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Each test starts the main level with play.begin and then plays it as a player would: it clicks
/// the drawn buttons, places buildings, runs whole days and checks the world's counters, status
/// line, report text and tagged objects. Tests write worldCtrl fields such as happiness, wood,
/// stone, food, gold and population directly, to reach cases quickly. All tests share one frame
/// loop and find objects by name, so the assembly turns off parallel test runs.
/// </summary>
public class ruleTests {

	[Fact]
	public void reportCountsRoomAndNamesTheMood() {
		worldCtrl w = play.begin();
		// One happiness value for each mood band, from highest to lowest; each is set and a frame
		// is run before the report is read.
		foreach (var (happiness, mood) in new[] { (750, "extremily happy!"), (550, "very happy!"), (350, "midly happy."), (150, "excited."), (50, "slightly annoyed."), (-50, "angry!"), (-200, "very angry!"), (-500, "asking for your head!") }) {
			w.totalHappiness = happiness;
			frameLoop.wait(1);
			Assert.Contains("and the people are " + mood, play.screen);
		}
		play.build("Build a house");
		play.days(1);
		play.button("Train worker");
		frameLoop.wait(1);
		// One day after the house is built a citizen has spawned, and training turns it into the
		// only worker, leaving room for 3 more.
		Assert.Contains("0 Citizens, 1 Workers and 0 Soldiers. \nIn total we have room for 3 more citizens.", play.screen);
	}

	[Fact]
	public void buildingNeedsTheGridWoodAndStone() {
		worldCtrl w = play.begin();
		// x = 100 lies off the grid, so no house is placed, the game stays in building mode and
		// the 50 wood is not spent.
		play.build("Build a house", 100, 384);
		Assert.Null(GameObject.Find("house"));
		Assert.Equal((gameStates.building, 50), (w.gameState, w.res_wood));
		frameLoop.click(512, 384);
		play.build("Build a farm", 100, 384);
		Assert.Equal("Invalid Placmenet position!", play.status);
		Assert.Empty(GameObject.FindGameObjectsWithTag("food"));
		frameLoop.click(512, 384);
		// 9 wood is too little for a house, so the button refuses, shows the message and the state
		// stays day; the stone case below works the same way for a farm.
		w.res_wood = 9;
		play.button("Build a house");
		Assert.Equal(("Not enough wood my lord!", gameStates.day), (play.status, w.gameState));
		w.res_wood = 50;
		w.res_stone = 9;
		play.button("Build a farm");
		Assert.Equal(("Not enough stone my lord!", gameStates.day), (play.status, w.gameState));
	}

	[Fact]
	public void houseSpawnsUpToFourWhileFoodAndRoomLast() {
		worldCtrl w = play.begin();
		play.build("Build a house");
		// A population cap of 0 blocks spawning even with a house; with the cap at 8 one citizen
		// spawns, and with no food none follow, so the total stays 1.
		w.maxPopulation = 0;
		play.days(1);
		Assert.Equal(0, w.totalPopulation);
		w.maxPopulation = 8;
		play.days(1);
		w.res_food = 0;
		play.days(1);
		Assert.Equal(1, w.totalPopulation);
		w.res_food = 300;
		// With food back, four more days fill the house up to four citizens.
		play.days(4);
		Assert.Equal(4, GameObject.FindGameObjectsWithTag("citizen").Length);
	}

	[Fact]
	public void harvestGivesTheSmallerOfStockAndRequest() {
		play.begin();
		play.build("Build a farm");
		play.days(2);
		farmRegrow farm = GameObject.FindGameObjectsWithTag("food").Single().GetComponent<farmRegrow>();
		// After two days the farm holds 8 wheat: the first request gets 5, the next gets the 3
		// left, then 0, and the empty field takes the empty color.
		Assert.Equal(5, farm.Harvest(5));
		Assert.Equal(3, farm.Harvest(5));
		Assert.Equal(0, farm.Harvest(5));
		Assert.Equal(farm.fieldEmptyColor, farm.wheatField1.renderer.material.color);
	}

	[Fact]
	public void workerBringsUpToFiveWheatFromAFarmAsFood() {
		worldCtrl w = play.begin();
		play.build("Build a farm", 512, 300);
		play.build("Build a house");
		play.days(2);
		play.button("Train worker");
		play.button("Gather food");
		workerBehavior worker = play.all<workerBehavior>("worker").Single();
		Assert.True(play.until(() => worker.carryingStuff, 1000));
		Assert.Equal((5, 3), (worker.carryingFoodValue, GameObject.Find("farm").GetComponent<farmRegrow>().wheatAvailable));
		int food = 0;
		// Food is read each frame while the worker still carries, so the drop-off must add exactly
		// 5 to the last value seen.
		Assert.True(play.until(() => { if (!worker.carryingStuff) return true; food = w.res_food; return false; }, 1000));
		Assert.Equal(food + 5, w.res_food);
	}

	[Fact]
	public void workersWithNothingToGatherRestAndUnpaidOnesStand() {
		worldCtrl w = play.begin();
		play.build("Build a house");
		play.days(2);
		play.button("Train worker");
		play.button("Train soldier");
		play.button("Gather food");
		frameLoop.wait(1);
		// No farm exists, so gathering food finds nothing and workers switch to rest.
		Assert.Equal((workerStates.rest, "We couldn't find any resources my lord!"), (w.workerState, play.status));
		play.button("Gather wood");
		// With no gold at the day's end neither unit is paid, and over the next 200 frames neither
		// one moves.
		w.res_gold = 0;
		play.days(1);
		Transform worker = GameObject.Find("worker").transform, soldier = GameObject.Find("soldier").transform;
		Vector3 workerAt = worker.position, soldierAt = soldier.position;
		frameLoop.wait(200);
		Assert.Equal((workerAt, soldierAt), (worker.position, soldier.position));
	}

	[Fact]
	public void soldierCalmsTheRioterItReachesAndClaimsTheNext() {
		worldCtrl w = play.begin();
		play.build("Build a house");
		play.days(3);
		play.button("Train worker");
		play.button("Train worker");
		play.button("Train soldier");
		soldierBehavior soldier = GameObject.Find("soldier").GetComponent<soldierBehavior>();
		// This happiness makes every worker riot at the day's end, and the soldier chases only one
		// of them.
		w.totalHappiness = -400;
		play.days(1);
		workerBehavior[] workers = play.all<workerBehavior>("worker");
		Assert.All(workers, x => Assert.True(x.rioting));
		workerBehavior first = workers.Single(x => x.beingChased), second = workers.Single(x => !x.beingChased);
		Assert.Same(first.gameObject, soldier.currentChaseTarget);
		// Putting the soldier on its target calms it within one frame, and the soldier then claims
		// the other rioter.
		soldier.transform.position = first.transform.position;
		frameLoop.wait(1);
		Assert.False(first.rioting || first.beingChased);
		Assert.Same(second.gameObject, soldier.currentChaseTarget);
		Assert.True(second.beingChased);
	}
}
