/*
 * Grows a house's population: on every end-of-day physics step it spawns one citizen while the
 * world is below maxPopulation, food is above zero and this house has fewer than
 * populationIncreasePerHouse living spawns.
 */
using UnityEngine;

public class spawnPopulation : MonoBehaviour {

	public GameObject populationPrefab;
	public int populationSpawned = 0;
	private worldCtrl worldCtrl;
	
	public virtual void Awake () {
		worldCtrl = (worldCtrl) GameObject.Find("00_worldCtrl").GetComponent("worldCtrl");
	}
	
	public virtual void FixedUpdate () {
		gameStates gameState;
		gameState = worldCtrl.gameState;
		
		if(gameState == gameStates.endOfDay) SpawnPopulation();
	}
	
	public virtual void SpawnPopulation () {
		//If its at maximum
		if(worldCtrl.totalPopulation == worldCtrl.maxPopulation) return;
		
		//Dont spawn bums if there is no food
		if(worldCtrl.res_food == 0) return;
		
		if(populationSpawned < worldCtrl.populationIncreasePerHouse) {
				//super inefficient, better to instantiate Pool of objects.
				GameObject newComrade = null;
				newComrade = (GameObject) Instantiate(populationPrefab, transform.position, transform.rotation);
				// Lets the citizen's Die lower populationSpawned, freeing a slot for a later spawn
				// from this house.
				newComrade.GetComponent<citizenBehavior>().myHomeScript = this;
				worldCtrl.totalPopulation += 1;
				populationSpawned += 1;
			}
	}
}
