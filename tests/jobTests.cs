/*
 * One test for each job of the game, played from the title level as a player would.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Every test starts with play.begin() and reads the returned worldCtrl; the stock asserted first,
/// 50 wood, 40 stone, 300 food and 200 gold, is the base for the costs and changes worked out
/// below.
/// </summary>
public class jobTests {

	[Fact]
	public void titleAnyKeyLoadsTheMainLevelAndEscapeQuits() {
		worldCtrl w = play.begin();
		Assert.Equal((50, 40, 300, 200), (w.res_wood, w.res_stone, w.res_food, w.res_gold));
		frameLoop.load(levels.title);
		// frameLoop.key holds Escape for one frame and releases it in the next; quit then stops
		// both start's input loop and frameLoop.wait.
		frameLoop.key(KeyCode.Escape);
		Assert.True(frameLoop.quit);
	}

	[Fact]
	public void daysPassTheReportShowsAndTheWelcomeFades() {
		worldCtrl w = play.begin();
		Transform sun = GameObject.Find("sun").transform;
		Vector3 dawn = sun.position;
		Assert.Equal("Welcome to your kingdom my lord. What are your orders?", play.status);
		Assert.Contains("0 Citizens, 0 Workers and 0 Soldiers. \nIn total we have room for 0 more citizens.", play.screen);
		Assert.Contains("50 counts of Wood,\n40 counts of stone,\n300 counts of food and\n200 counts of gold.\nand the people are excited.", play.screen);
		frameLoop.wait(150);
		// 150 frames of 0.02 s are 3 seconds, and the status text's alpha is asserted to be
		// partway, between 0.1 and 0.9.
		Assert.InRange(w.guiStatusTextObj.material.color.a, 0.1f, 0.9f);
		play.days(1);
		Assert.Equal("", play.status);
		Assert.Contains("1 days have passed. 99 days remaing until the great drought.", play.screen);
		Assert.NotEqual(dawn, sun.position);
	}

	[Fact]
	public void aHouseRisesOnTheGridAndSpawnsCitizens() {
		worldCtrl w = play.begin();
		play.button("Build a house");
		frameLoop.wait(25);
		Assert.True(w.placementHelper.active);
		Assert.Equal(Color.red, w.placementHelper.renderer.material.color);
		// The screen centre: x gives 512 / 1024 * 2 - 1 = 0 and the flipped y gives 384 / 768 * 2
		// - 1 = 0, so the ray goes straight down from the camera onto the building grid at the
		// origin.
		frameLoop.click(512, 384);
		Assert.Equal(Color.green, w.placementHelper.renderer.material.color);
		// From 50 wood and 40 stone, a house costs 10 wood and 5 stone.
		Assert.Equal((40, 35, 4), (w.res_wood, w.res_stone, w.maxPopulation));
		Transform house = GameObject.Find("house").transform;
		float height = house.localScale.y;
		play.days(1);
		Assert.True(house.localScale.y > height);
		Assert.Single(GameObject.FindGameObjectsWithTag("citizen"));
		Assert.Equal(1, w.totalPopulation);
	}

	[Fact]
	public void aFarmIsPlacedAndItsWheatGrowsToTwenty() {
		worldCtrl w = play.begin();
		play.build("Build a farm");
		// A farm costs 10 wood and 10 stone.
		Assert.Equal((40, 30, 1), (w.res_wood, w.res_stone, w.totalFarms));
		farmRegrow farm = GameObject.FindGameObjectsWithTag("food").Single().GetComponent<farmRegrow>();
		play.days(2);
		Assert.Equal(8, farm.wheatAvailable);
		Assert.Equal(2, farm.wheatField1.localScale.z);
		Assert.Equal(farm.fieldFullColor, farm.wheatField2.renderer.material.color);
		play.days(4);
		Assert.Equal(20, farm.wheatAvailable);
	}

	[Fact]
	public void citizensWanderEatPayAndStarve() {
		worldCtrl w = play.begin();
		play.build("Build a house");
		play.days(2);
		// After two days with a house, food is down 1 from 300 and gold is up 1 from 200.
		Assert.Equal((299, 201), (w.res_food, w.res_gold));
		play.button("Train soldier");
		citizenBehavior citizen = play.all<citizenBehavior>("citizen").Single();
		Vector3 from = citizen.transform.position;
		// Vector3.Equals compares the components exactly, so any movement at all ends the wait.
		Assert.True(play.until(() => !citizen.transform.position.Equals(from), 2000));
		w.res_food = 0;
		play.days(5);
		Assert.True(citizen.dead);
		Assert.Equal(1, w.totalPopulation);
		Assert.Equal(1, citizen.myHomeScript.populationSpawned);
		float y = citizen.transform.position.y;
		// 610 frames of 0.02 s are 12.2 seconds.
		frameLoop.wait(610);
		Assert.True(citizen.transform.position.y < y);
		// A GameObject converts to false once destroyed, through Object's implicit bool operator.
		Assert.False(citizen.gameObject);
	}

	[Fact]
	public void citizensAreTrainedAsWorkersAndSoldiers() {
		worldCtrl w = play.begin();
		play.button("Train worker");
		Assert.Equal("We don't have enough citizens that can be trained!", play.status);
		play.build("Build a house");
		play.days(2);
		play.button("Train worker");
		play.button("Train soldier");
		Assert.Empty(GameObject.FindGameObjectsWithTag("citizen"));
		Assert.Single(GameObject.FindGameObjectsWithTag("worker"));
		Assert.NotNull(GameObject.Find("soldier"));
		Assert.Equal((1, 1, 2), (w.totalWorkers, w.totalSoldiers, w.totalPopulation));
	}

	[Fact]
	public void workersCarryWoodToTheDoorForPay() {
		worldCtrl w = play.begin();
		play.build("Build a house");
		play.days(1);
		play.button("Train worker");
		play.button("Gather wood");
		workerBehavior worker = play.all<workerBehavior>("worker").Single();
		Assert.True(play.until(() => worker.carryBox.active, 1000));
		Assert.True(play.until(() => w.res_wood == 41, 1000));
		int gold = w.res_gold + GameObject.FindGameObjectsWithTag("citizen").Length;
		play.days(1);
		Assert.Equal(gold - 1, w.res_gold);
	}

	[Fact]
	public void workAngersThePeopleAndSoldiersCalmRioters() {
		worldCtrl w = play.begin();
		play.build("Build a house");
		play.days(2);
		play.button("Train worker");
		play.button("Train soldier");
		play.button("Gather stone");
		play.days(1);
		Assert.Equal(199, w.totalHappiness);
		play.button("Rest");
		// Forces the riot case directly; the day that follows raises it by exactly 1.
		w.totalHappiness = -400;
		play.days(1);
		Assert.Equal(-399, w.totalHappiness);
		workerBehavior worker = play.all<workerBehavior>("worker").Single();
		Assert.True(worker.rioting);
		frameLoop.wait(1);
		Assert.True(worker.angryCloud.emit);
		Assert.True(play.until(() => !worker.rioting, 20000));
		Assert.NotNull(GameObject.Find("riotCompleteEffect"));
		soldierBehavior soldier = GameObject.Find("soldier").GetComponent<soldierBehavior>();
		w.res_gold = 0;
		play.days(2);
		Assert.True(worker.beingChased);
		soldier.hitpoints = 1;
		w.res_food = 0;
		play.days(1);
		Assert.True(soldier.dead);
		Assert.False(worker.beingChased);
	}

	[Fact]
	public void theGrainPileGrowsWithFood() {
		worldCtrl w = play.begin();
		Transform pile = GameObject.Find("grainPile").transform;
		// The third argument compares to 3 decimal places.
		Assert.Equal(0.12f, pile.localScale.x, 3);
		w.res_food = 1250;
		play.days(1);
		Assert.Equal(0.5f, pile.localScale.y, 3);
	}

	[Fact]
	public void whenEveryoneHasStarvedTheGameIsLostAndAKeyStartsAgain() {
		worldCtrl w = play.begin();
		play.build("Build a house");
		play.days(2);
		play.button("Train worker");
		w.res_food = 0;
		play.days(4);
		Assert.Equal((0, 1), (w.totalWorkers, w.totalPopulation));
		Assert.False(w.guiBG_lost.active);
		play.days(1);
		Assert.True(w.guiBG_lost.active);
		Assert.StartsWith("My lord! Everyone is dead!", play.status);
		frameLoop.key(KeyCode.Space);
		// Space after a loss rebuilds the main level: a new worldCtrl with the starting 300 food,
		// as buildMain runs again on each load.
		Assert.NotSame(w, play.world);
		Assert.Equal(300, play.world.res_food);
	}

	[Fact]
	public void enoughFoodWinsOnceSpacePlaysOnEscapeQuits() {
		worldCtrl w = play.begin();
		w.res_food = 1000;
		play.days(1);
		Assert.True(w.guiBG_won.active);
		Assert.StartsWith("My lord! We managed to gather enough food", play.status);
		// Space after a win keeps the same world: the won background hides and play goes on into
		// another day.
		frameLoop.key(KeyCode.Space);
		Assert.False(w.guiBG_won.active);
		Assert.Equal("", play.status);
		play.days(1);
		Assert.Equal(gameStates.day, w.gameState);
		frameLoop.key(KeyCode.Escape);
		Assert.True(frameLoop.quit);
	}
}
