/*
 * Drives one worker unit on each physics step from the shared world controller's game and worker
 * states. While the state is endOfDay, each step eats one food to heal or loses a hitpoint and may
 * die, takes one gold as pay unless resting, and may start a riot. During the day the worker
 * either wanders through RandomWalk or shuttles between a tagged resource and the castle position,
 * adding what it delivers to the controller's totals. FindNewResourceTarget picks a destination
 * and sets resourceTargetSet, which the gather loop clears after each delivery. Awake caches the
 * controller and castle position that the other methods read.
 */
using System;
using UnityEngine;

[Serializable]
public class workerBehavior : MonoBehaviour
{
	public Vector3 currentTarget;

	public GameObject currentFoodTarget;

	public int carryingFoodValue;

	public int currentCycle;

	public int maxCycle = 150;

	/// <summary>
	/// Distance moved per step. Only the gather branches set it, to moveSpeedNormal or
	/// moveSpeedSlow, so RandomWalk moves at whatever value was set last.
	/// </summary>
	private float moveSpeed = 0.016f;

	public float moveSpeedNormal = 0.016f;

	public float moveSpeedSlow = 0.01f;

	public int hitpoints = 4;

	public int maxHitpoints = 4;

	public bool idle;

	public bool dead;

	public float randomRangeX = 5f;

	public float randomRangeZ = 5f;

	public float dist;

	public bool carryingStuff;

	public bool resourceTargetSet;

	/// <summary>
	/// Starts true so a new worker can gather before its first payday.
	/// </summary>
	public bool receivedPayment = true;

	public bool rioting;

	public bool beingChased;

	public spawnPopulation myHomeScript;

	public GameObject carryBox;

	public ParticleEmitter angryCloud;

	private Vector3 castlePos;

	private worldCtrl worldCtrl;

	public virtual void Awake()
	{
		worldCtrl = (worldCtrl)GameObject.Find("00_worldCtrl").GetComponent("worldCtrl");
		castlePos = GameObject.Find("populationSpawnPosition").transform.position;
		moveSpeedNormal *= UnityEngine.Random.Range(0.98f, 1.02f);
		moveSpeedSlow *= UnityEngine.Random.Range(0.98f, 1.02f);
		// The int overload of Range excludes its upper bound, so with the default of 150 this
		// gives 150 to 299 steps.
		maxCycle = UnityEngine.Random.Range(maxCycle, maxCycle * 2);
		FindRandomPosition();
	}

	public virtual void FixedUpdate()
	{
		if (dead)
		{
			// A dead worker sinks 0.00008 units per step until Die's delayed Destroy removes it.
			Vector3 position = transform.position;
			position.y -= 8E-05f;
			transform.position = position;
			return;
		}
		gameStates gameState = worldCtrl.gameState;
		if (gameState == gameStates.endOfDay)
		{
			// This runs on every fixed step while the state stays endOfDay, so each worker eats
			// one food per step, not one per day.
			if (worldCtrl.res_food > 0)
			{
				worldCtrl.res_food -= 1;
				if (hitpoints < maxHitpoints)
				{
					hitpoints += 1;
					DecreaseColor();
				}
			}
			else
			{
				hitpoints -= 1;
				IncreaseColor();
				// Starting from 4 hitpoints, four unfed steps kill the worker. The return skips
				// pay and riot checks for it.
				if (hitpoints == 0)
				{
					Die();
					return;
				}
			}
			// An unpaid worker wanders here, and the day branches below return early for it until
			// a later payday succeeds.
			if (worldCtrl.workerState != workerStates.rest)
			{
				if (worldCtrl.res_gold > 0)
				{
					worldCtrl.res_gold -= 1;
					receivedPayment = true;
				}
				else
				{
					receivedPayment = false;
					RandomWalk();
				}
			}
			// This is the only place rioting is set, and nothing in this file sets it back to
			// false.
			if (worldCtrl.totalHappiness < worldCtrl.minHappinessForRiot)
			{
				rioting = true;
			}
		}
		if (gameState == gameStates.day)
		{
			// Shows the carry box only while carryingStuff is true.
			if (carryingStuff && !carryBox.active)
			{
				carryBox.active = true;
			}
			else if (!carryingStuff && carryBox.active)
			{
				carryBox.active = false;
			}
			if (rioting)
			{
				if (!angryCloud.emit)
				{
					angryCloud.emit = true;
				}
				RandomWalk();
			}
			else
			{
				if (angryCloud.emit == true)
				{
					angryCloud.emit = false;
				}
				workerStates workerState = worldCtrl.workerState;
				if (workerState == workerStates.rest)
				{
					RandomWalk();
				}
				else if (workerState == workerStates.gatherWood)
				{
					if (!receivedPayment)
					{
						return;
					}
					// This is a three-step cycle. With no target, pick one. On arriving within 0.2
					// units empty-handed, load up and turn to the castle. On arriving while
					// carrying, deliver and clear the target. Translate moves the worker along the
					// facing set by LookAt.
					if (!carryingStuff && !resourceTargetSet)
					{
						FindNewResourceTarget(1);
					}
					else
					{
						dist = Vector3.Distance(transform.position, currentTarget);
						if (dist < 0.2f && !carryingStuff)
						{
							carryingStuff = true;
							carryBox.renderer.material.color = Color.green;
							moveSpeed = moveSpeedSlow;
							currentTarget = castlePos;
							transform.LookAt(currentTarget);
						}
						else if (dist < 0.2f)
						{
							worldCtrl.res_wood += 1;
							moveSpeed = moveSpeedNormal;
							resourceTargetSet = false;
							carryingStuff = false;
						}
						transform.Translate(Vector3.forward * moveSpeed);
					}
				}
				else if (workerState == workerStates.gatherStone)
				{
					if (!receivedPayment)
					{
						return;
					}
					if (!carryingStuff && !resourceTargetSet)
					{
						FindNewResourceTarget(2);
					}
					else
					{
						dist = Vector3.Distance(transform.position, currentTarget);
						if (dist < 0.2f && !carryingStuff)
						{
							carryingStuff = true;
							carryBox.renderer.material.color = Color.white;
							moveSpeed = moveSpeedSlow;
							currentTarget = castlePos;
							transform.LookAt(currentTarget);
						}
						else if (dist < 0.2f)
						{
							worldCtrl.res_stone += 1;
							moveSpeed = moveSpeedNormal;
							resourceTargetSet = false;
							carryingStuff = false;
						}
						transform.Translate(Vector3.forward * moveSpeed);
					}
				}
				else if (workerState == workerStates.gatherFood)
				{
					if (!receivedPayment)
					{
						return;
					}
					if (!carryingStuff && !resourceTargetSet)
					{
						FindNewResourceTarget(3);
					}
					else
					{
						dist = Vector3.Distance(transform.position, currentTarget);
						if (dist < 0.2f && !carryingStuff)
						{
							if (currentFoodTarget != null)
							{
								// Harvest(5) returns the amount taken. If the target is null,
								// carryingFoodValue stays 0, since it was reset on the last
								// delivery, so the worker retargets.
								carryingFoodValue = ((farmRegrow)currentFoodTarget.GetComponent(typeof(farmRegrow))).Harvest(5);
							}
							if (carryingFoodValue > 0)
							{
								carryingStuff = true;
								carryBox.renderer.material.color = Color.yellow;
								// Unlike wood and stone, food is carried at normal speed.
								moveSpeed = moveSpeedNormal;
								currentTarget = castlePos;
								transform.LookAt(currentTarget);
							}
							else
							{
								FindNewResourceTarget(3);
							}
						}
						else if (dist < 0.2f)
						{
							worldCtrl.res_food += carryingFoodValue;
							carryingFoodValue = 0;
							moveSpeed = moveSpeedNormal;
							resourceTargetSet = false;
							carryingStuff = false;
						}
						transform.Translate(Vector3.forward * moveSpeed);
					}
				}
			}
		}
	}

	public virtual void RandomWalk()
	{
		dist = Vector3.Distance(transform.position, currentTarget);
		// A new wander point is picked on arrival within 0.1 units, or after maxCycle steps if the
		// point is never reached.
		if (dist < 0.1f)
		{
			FindRandomPosition();
			currentCycle = 0;
		}
		if (!idle)
		{
			transform.Translate(Vector3.forward * moveSpeed);
		}
		currentCycle += 1;
		if (currentCycle >= maxCycle)
		{
			FindRandomPosition();
			currentCycle = 0;
		}
	}

	public virtual void FindNewResourceTarget(int id)
	{
		GameObject[] resources = null;
		if (id == 1)
		{
			resources = GameObject.FindGameObjectsWithTag("forest");
		}
		else if (id == 2)
		{
			resources = GameObject.FindGameObjectsWithTag("stone");
		}
		else if (id == 3)
		{
			resources = GameObject.FindGameObjectsWithTag("food");
			currentFoodTarget = FindClosestFood(resources);
		}
		if (resources.Length == 0)
		{
			print("RESOURCE LIST IS EMPTY!!!! Res id:" + id);
			worldCtrl.updateStatusMessage("We couldn't find any resources my lord!");
			worldCtrl.workerState = workerStates.rest;
			return;
		}
		// Food prefers the nearest tile with wheat. If none qualifies, a random food tile is used
		// as with wood and stone.
		if (id == 3 && currentFoodTarget != null)
		{
			// The target keeps the worker's own height, so LookAt does not tilt it and the
			// distance checks stay horizontal.
			currentTarget = new Vector3(currentFoodTarget.transform.position.x, transform.position.y, currentFoodTarget.transform.position.z);
		}
		else
		{
			int randomResource = UnityEngine.Random.Range(0, resources.Length);
			currentTarget = new Vector3(resources[randomResource].transform.position.x, transform.position.y, resources[randomResource].transform.position.z);
		}
		transform.LookAt(currentTarget);
		resourceTargetSet = true;
	}

	public virtual GameObject FindClosestFood(GameObject[] gos)
	{
		GameObject closestFood = null;
		float closestDistance = float.PositiveInfinity;
		Vector3 position = transform.position;
		for (int i = 0; i < gos.Length; i++)
		{
			Vector3 diff = gos[i].transform.position - position;
			float sqrMagnitude = diff.sqrMagnitude;
			int wheatAvailable = ((farmRegrow)gos[i].GetComponent(typeof(farmRegrow))).wheatAvailable;
			// Both branches update in the same way, so the result is the nearest tile with more
			// than 1 wheat. For example, tiles at squared distance 9 with 20 wheat and 4 with 2
			// wheat give the second. The result is null if no tile qualifies. Squared distances
			// avoid a square root.
			if (sqrMagnitude < closestDistance && wheatAvailable > 10)
			{
				closestFood = gos[i];
				closestDistance = sqrMagnitude;
			}
			else if (sqrMagnitude < closestDistance && wheatAvailable > 1)
			{
				closestFood = gos[i];
				closestDistance = sqrMagnitude;
			}
		}
		return closestFood;
	}

	public virtual void IncreaseColor()
	{
		for (int i = 0; i < renderer.materials.Length; i++)
		{
			// Multiplying a Color scales all four channels, alpha included. IncreaseColor and
			// DecreaseColor undo each other.
			renderer.materials[i].color = renderer.materials[i].color * 2;
		}
	}

	public virtual void DecreaseColor()
	{
		for (int i = 0; i < renderer.materials.Length; i++)
		{
			renderer.materials[i].color = renderer.materials[i].color / 2;
		}
	}

	public virtual void Die()
	{
		for (int i = 0; i < renderer.materials.Length; i++)
		{
			// Darkens the body to a twentieth of its color, tips it onto its back and lifts it
			// slightly. It then updates the population counters and sets dead, so FixedUpdate only
			// sinks it until removal after 12 seconds.
			renderer.materials[i].color = renderer.materials[i].color / 20;
		}
		Vector3 eulerAngles = transform.eulerAngles;
		eulerAngles.x = -90;
		transform.eulerAngles = eulerAngles;
		Vector3 position = transform.position;
		position.y += 0.025f;
		transform.position = position;
		worldCtrl.totalPopulation -= 1;
		worldCtrl.totalWorkers -= 1;
		myHomeScript.populationSpawned -= 1;
		dead = true;
		Destroy(gameObject, 12);
	}

	public virtual void FindRandomPosition()
	{
		float randomX = UnityEngine.Random.Range(-randomRangeX, randomRangeX);
		float randomZ = UnityEngine.Random.Range(-randomRangeZ, randomRangeZ);
		currentTarget = new Vector3(randomX, transform.position.y, randomZ);
		transform.LookAt(currentTarget);
		// Range(1, 4) yields 1, 2 or 3, so the worker idles with a one in three chance. While idle
		// it stands still but still counts cycles toward the next pick.
		int idleRandom = UnityEngine.Random.Range(1, 4);
		if (idleRandom == 3)
		{
			idle = true;
		}
		else
		{
			idle = false;
		}
	}
}
