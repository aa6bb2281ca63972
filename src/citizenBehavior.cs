/*
 * Drives one citizen: by day it walks toward random points, and on every physics step of the
 * end-of-day state it trades one food from worldCtrl for one gold. It heals when fed and loses a
 * hitpoint when food is out. Body color tracks health, halving on each heal and doubling on each
 * lost hitpoint. At zero hitpoints it falls over, sinks, and is destroyed after 12 seconds,
 * lowering the world total and its home's count through myHomeScript, which spawnPopulation sets.
 */
using UnityEngine;

public class citizenBehavior : MonoBehaviour {
	
	public Vector3 currentTarget;
	public int currentCycle = 0; public int maxCycle = 150;
	
	public float moveSpeed = 0.01f;
	
	public int hitpoints = 5; public int maxHitpoints = 5;
		
	public bool idle = false;
	public bool dead = false;
	public float randomRangeX = 5.0f;
	public float randomRangeZ = 5.0f;
	public float dist;
	public spawnPopulation myHomeScript;
	
	public GameObject carryBox;
	private worldCtrl worldCtrl;
	
	public virtual void Awake() {
		worldCtrl = (worldCtrl) GameObject.Find("00_worldCtrl").GetComponent("worldCtrl");
		moveSpeed *= Random.Range(0.98f,1.02f);
		// Integer Random.Range excludes the max, so with the default 150 the wander timeout lands
		// between 150 and 299 steps.
		maxCycle = Random.Range(maxCycle, maxCycle*2);
		transform.localScale = transform.localScale * Random.Range(0.9f,1.1f);
		for(int i = 0; i < renderer.materials.Length; i++) renderer.materials[i].color = renderer.materials[i].color * Random.Range(0.8f,1.2f);
		
		carryBox.active = false;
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
				//move around randomly			
				dist = Vector3.Distance(transform.position, currentTarget);
				if(dist < 0.1) {
					FindRandomPosition();
					currentCycle = 0;
				}
				// FindRandomPosition already turned the body toward the target, so moving along
				// local forward heads straight at it; idle citizens stand until the next retarget.
				if(!idle)transform.Translate(Vector3.forward * moveSpeed);
				
				//time to find new target
				currentCycle += 1;
				if(currentCycle >= maxCycle) {
					FindRandomPosition();
					currentCycle = 0;
				}
			}else if(gameState == gameStates.endOfDay) {
				//Check if you have enough resources for left
				if(worldCtrl.res_food > 0) {
					worldCtrl.res_food -= 1;
					worldCtrl.res_gold += 1;
					if(hitpoints < maxHitpoints) {
						hitpoints += 1;
						DecreaseColor();
					}
				}else{
					hitpoints -= 1;
					IncreaseColor();
					// Equality is enough because once Die sets dead, no further end-of-day steps
					// run.
					if(hitpoints == 0) Die();
				}
			}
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
		myHomeScript.populationSpawned -= 1;
		dead = true;
		Destroy(gameObject, 12);
	}
	
	public virtual void FindRandomPosition() {
		float randomX = Random.Range(-randomRangeX, randomRangeX);
		float randomZ = Random.Range(-randomRangeZ, randomRangeZ);
		// The target is drawn around the world origin, not the citizen, and keeps the current
		// height so LookAt only turns it horizontally.
		currentTarget = new Vector3(randomX, transform.position.y, randomZ);
		transform.LookAt(currentTarget);
		
		// Values 1 to 4 are possible, so one target in four is spent standing idle.
		int idleRandom = Random.Range(1,5);
		if(idleRandom == 3) idle = true; else idle = false;
	}
}
