/*
 * Drives one soldier, which walks or chases rioters by day only if it was paid at the previous end
 * of day. On every end-of-day physics step it eats one food, healing or losing a hitpoint like a
 * citizen but producing no gold, then claims two gold as pay. While worldCtrl happiness is below
 * the riot threshold it sets chasing and claims the closest unclaimed rioter. It flags that rioter
 * through workerBehavior.beingChased so soldiers spread over different rioters. Death lowers the
 * population, soldier and home counts and releases the claimed rioter.
 */
using UnityEngine;

public class soldierBehavior : MonoBehaviour {
	
	public GameObject riotCompleteEffect;
	
	public Vector3 currentTarget;
	public int currentCycle = 0; public int maxCycle = 150;
	
	public float moveSpeed = 0.01f;
	
	public int hitpoints = 10; public int maxHitpoints = 10;
		
	public bool idle = false;
	public bool dead = false;
	public float randomRangeX = 5.0f;
	public float randomRangeZ = 5.0f;
	public float dist;
	public spawnPopulation myHomeScript;
	
	public bool chasing = false;
	public GameObject currentChaseTarget;
	
	/// <summary>
	/// Starts true so a new soldier can move on its first day, before any pay claim.
	/// </summary>
	public bool receivedPayment = true;
	
	private worldCtrl worldCtrl;
	
	public virtual void Awake () {
		worldCtrl = (worldCtrl) GameObject.Find("00_worldCtrl").GetComponent("worldCtrl");
		moveSpeed *= Random.Range(0.98f,1.02f);
		maxCycle = Random.Range(maxCycle, maxCycle*2);
		transform.localScale = transform.localScale * Random.Range(0.9f,1.1f);
		for(int i = 0; i < renderer.materials.Length; i++) renderer.materials[i].color = renderer.materials[i].color * Random.Range(0.8f,1.2f);
		FindRandomPosition();
	}
	
	public virtual void FixedUpdate () {
		if(dead) {
			Vector3 position = transform.position;
			position.y = transform.position.y - 0.00008f;
			transform.position = position;
		}else{
			gameStates gameState;
			gameState = worldCtrl.gameState;
			if(gameState == gameStates.day) {
				//Exit function if not yet paid
				if(!receivedPayment) return;
				
				if(chasing) ChaseTarget();else RandomWalk();
			//end of day
			}else if(gameState == gameStates.endOfDay) {
				//feed food
				if(worldCtrl.res_food > 0) {
					worldCtrl.res_food -= 1;
					if(hitpoints < maxHitpoints) {
						hitpoints += 1;
						DecreaseColor();
					}
				}else{
					//If 1 food is missing
					hitpoints -= 1;
					IncreaseColor();
					if(hitpoints == 0) {
						Die();
						return;
					}
				}
				//Claim payment, if more than 2 gold
				if(worldCtrl.res_gold > 2) {
					worldCtrl.res_gold -= 2;
					receivedPayment = true;
				}else{
					receivedPayment = false;
					// Unpaid soldiers still wander during the end-of-day state.
					RandomWalk();
				}
				
				
				//Riot control
				if(worldCtrl.totalHappiness < worldCtrl.minHappinessForRiot) {
					chasing = true;
					
					// An existing target is kept and only a soldier without one searches. A null
					// result leaves chasing set with nothing to follow, so ChaseTarget returns at
					// once.
					if(!currentChaseTarget) {
						currentChaseTarget = FindClosestRioter();
						if(currentChaseTarget) currentChaseTarget.GetComponent<workerBehavior>().beingChased = true;
					}
				}else{
					chasing = false;
				}
			}
		}
	}
	
	public virtual void ChaseTarget () {
		if(!currentChaseTarget) return;
		// The target uses the soldier's own height so the distance and LookAt stay horizontal.
		Vector3 targetPos = new Vector3(currentChaseTarget.transform.position.x, transform.position.y, currentChaseTarget.transform.position.z);
		dist = Vector3.Distance(transform.position, targetPos);
		// On contact the rioter is calmed and released, then the next closest unclaimed rioter is
		// claimed.
		if(dist < 0.08f) {
			//Stop and instantiate Effect
			Instantiate(riotCompleteEffect, new Vector3(transform.position.x, transform.position.y+0.002f, transform.position.z), transform.rotation);
			currentChaseTarget.GetComponent<workerBehavior>().rioting = false;
			currentChaseTarget.GetComponent<workerBehavior>().beingChased = false;
			currentChaseTarget = FindClosestRioter();
			if(currentChaseTarget) currentChaseTarget.GetComponent<workerBehavior>().beingChased = true;
		}else{
			transform.LookAt(targetPos);
			transform.Translate(Vector3.forward * moveSpeed);
		}
	}
	
	public virtual GameObject FindClosestRioter () {
		GameObject[] objects = null;
		// Every object tagged worker must carry workerBehavior, since its flags are read without a
		// null check.
		objects = GameObject.FindGameObjectsWithTag("worker");
		GameObject closestRioter = null;
		float minimalDistance = Mathf.Infinity; 
    	Vector3 position = transform.position; 
    	foreach (GameObject go in objects) {
    		Vector3 diff = (go.transform.position - position);
      		// Squared distance orders targets the same as true distance without a square root.
      		float curDistance = diff.sqrMagnitude; 
      		if ((curDistance < minimalDistance) && go.GetComponent<workerBehavior>().rioting && !go.GetComponent<workerBehavior>().beingChased) { 
         		closestRioter = go; 
         		minimalDistance = curDistance; 
      		} 
    	} 
		// Null when no rioter is free.
		return closestRioter;
	}
	
	/// <summary>
	/// The same wander as citizens: arrival within 0.1 or reaching maxCycle steps picks a new
	/// target.
	/// </summary>
	public virtual void RandomWalk () {
		//move around randomly			
		dist = Vector3.Distance(transform.position, currentTarget);
		if(dist < 0.1) {
			FindRandomPosition();
			currentCycle = 0;
		}
		if(!idle)transform.Translate(Vector3.forward * moveSpeed);
		
		//time to find new target
		currentCycle += 1;
		if(currentCycle >= maxCycle) {
			FindRandomPosition();
			currentCycle = 0;
		}
	}
	
	public virtual void IncreaseColor() {
		for(int i = 0; i < renderer.materials.Length; i++) renderer.materials[i].color = renderer.materials[i].color * 2;
	}
	
	public virtual void DecreaseColor() {
		for(int i = 0; i < renderer.materials.Length; i++) renderer.materials[i].color = renderer.materials[i].color / 2;
	}
	
	public virtual void Die() {
		for(int i = 0; i < renderer.materials.Length; i++) renderer.materials[i].color = renderer.materials[i].color / 20;
		Vector3 angles = transform.eulerAngles;
		angles.x = -90;
		transform.eulerAngles = angles;
		Vector3 position = transform.position;
		position.y += 0.025f;
		transform.position = position;
		worldCtrl.totalPopulation -= 1;
		// Soldiers count in both the population and soldier totals, so both drop.
		worldCtrl.totalSoldiers -= 1;
		if(currentChaseTarget) currentChaseTarget.GetComponent<workerBehavior>().beingChased = false;
		myHomeScript.populationSpawned -= 1;
		dead = true;
		Destroy(gameObject, 12);
	}
	
	public virtual void FindRandomPosition() {
		float randomX = Random.Range(-randomRangeX, randomRangeX);
		float randomZ = Random.Range(-randomRangeZ, randomRangeZ);
		currentTarget = new Vector3(randomX, transform.position.y, randomZ);
		transform.LookAt(currentTarget);
		
		int idleRandom = Random.Range(1,5);
		if(idleRandom == 3) idle = true; else idle = false;
	}
}
