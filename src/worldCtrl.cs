/*
 * Runs a Unity kingdom-management game as a single state machine held in gameState. FixedUpdate
 * counts physics ticks to advance days, and at each day's end applies a happiness change, then
 * checks for a loss or a food-based win. OnGUI draws population, resource and day text, and in the
 * day state offers buttons that start building placement, turn citizens into workers or soldiers,
 * and set worker orders. While gameState is building, Update calls BuildHouse or BuildFarm
 * according to buildingID; these place a prefab where the mouse clicks, deduct its cost and go
 * back to day. Status messages pass through updateStatusMessage, which restarts the FadeAlpha
 * coroutine so only the newest message fades out.
 */
using UnityEngine;
using System.Collections;

[System.Serializable]
public enum gameStates {start, player_input, building, day, infoScreen, endOfDay, gameOver, gameWon	}

[System.Serializable]
public enum workerStates{rest, buildHouse, buildFarm, gatherFood, gatherWood, gatherStone}

[System.Serializable]
public enum soldierStates{rest, patrol, fight}

[System.Serializable]
public class worldCtrl : MonoBehaviour {

	public Transform theCastle;
	public Transform populationSpawnPos;	
	
	public GUIText guiStatusTextObj;
	
	public int totalPopulation ;
	public int totalWorkers ;
	public int totalSoldiers;
	public int totalHouses ;
	public int totalFarms ;
	
	public int res_stone;
	public int res_wood;
	public int res_food;
	public int res_gold;
	
	public int maxPopulation;
	
	public int totalHappiness;
	public int minHappinessForRiot = -300;
	/// <summary>
	/// Added to maxPopulation once for each house placed in BuildHouse; three houses at the default
	/// of 4 add 12 places.
	/// </summary>
	public int populationIncreasePerHouse = 4;
	
	/// <summary>
	/// Number of FixedUpdate ticks spent in the day state before endOfDay; at Unity's default fixed
	/// timestep of 0.02 s, 360 ticks take about 7.2 seconds.
	/// </summary>
	public int dayTotalCycles = 360;
	public int dayCurrentCycle;
	
	public int daysPassed;
	/// <summary>
	/// Feeds only the countdown text in OnGUI, as maxDays minus daysPassed.
	/// </summary>
	public int maxDays = 100;
	
	public int foodRequiredToWin = 1000;
	/// <summary>
	/// Set when the player dismisses the win screen, so the food win check fires at most once per
	/// level load.
	/// </summary>
	bool playerAlreadyWon;
	
	public GameObject placementHelper;

	public GameObject housePrefab;
	public Mesh houseMesh;

	public GameObject farmPrefab;
	public Mesh farmMesh;
	
	/// <summary>
	/// 1 selects a house and 2 a farm, 0 means nothing; OnGUI sets it and Update reads it while in
	/// the building state.
	/// </summary>
	public int buildingID;
	
	public GameObject populationPrefab;

	public GameObject workerPrefab;
	public Mesh workerMesh;
	
	public GameObject soldierPrefab;
	public Mesh soldierMesh;
	
	public GameObject guiBG_lost;
	public GameObject guiBG_won;
	
	public gameStates gameState;
	/// <summary>
	/// Resting workers raise happiness at each day's end and any other order lowers it; see
	/// CalculateHappiness.
	/// </summary>
	public workerStates workerState;
	public soldierStates soldierState;
	
	Color validPlacementColor = Color.green;
	Color invalidPlacementColor = Color.red;
	
	bool buildingPlaced;
	/// <summary>
	/// Counts Update frames spent in the building state; a click places a building only once this
	/// passes 20, so the first 21 frames after choosing a building ignore mouse releases. Both
	/// build methods reset it to 0 after placing.
	/// </summary>
	int doubleClickPreventionCounter;
	
	/// <summary>
	/// Costs are checked against stock in OnGUI when a building is chosen, but only deducted when
	/// it is actually placed.
	/// </summary>
	int buildResHouse_Wood = 10;
	int buildResHouse_Stone = 5;
	
	int buildResFarm_Wood = 10;
	int buildResFarm_Stone = 10;
	
	public void Start () 
	{
		// These starting stocks overwrite any values set in the inspector; the totals and
		// maxPopulation keep their serialized values.
		res_stone = 40;
		res_wood = 50;
		res_food = 300;
		res_gold = 200;
		totalHappiness = 200;
		
		// The game starts straight in the day state, so day counting begins on the first physics
		// tick.
		gameState = gameStates.day;
		workerState = workerStates.rest;
		updateStatusMessage("Welcome to your kingdom my lord. What are your orders?" );
	}
	
	public void FixedUpdate () 
	{
		
		switch (gameState)
		{
			case gameStates.player_input:
				break;
				
			case gameStates.day:
				// With dayTotalCycles at 360, the 360th tick adds a day, resets the counter to 0
				// and moves to endOfDay for exactly one tick.
				dayCurrentCycle ++;
				if(dayCurrentCycle >= dayTotalCycles)
				{
					daysPassed ++;
					dayCurrentCycle = 0;
					gameState = gameStates.endOfDay;
				}
				break;
				
			case gameStates.endOfDay:
				// Because endOfDay always leaves this state on the same tick, happiness changes
				// once per day.
				CalculateHappiness();
				
				// Loss needs food to be exactly zero and all three head counts to be zero at once.
				if(res_food == 0 && totalWorkers == 0 && totalSoldiers == 0 && totalPopulation == 0)
				{
					// all people are dead - GAME OVER
					guiBG_lost.active = true;
					guiStatusTextObj.text = "My lord! Everyone is dead! We've failed in our quest to save the kingdom! \n \n press any key to try again.";
					// The text is set directly instead of through updateStatusMessage, so no new
					// fade is started for this message.
					guiStatusTextObj.material.color = Color.white;
					var tempColor = guiStatusTextObj.material.color;
					tempColor.a = 1f;
					guiStatusTextObj.material.color = tempColor;
					gameState = gameStates.gameOver;
					
				}else if(playerAlreadyWon == false && res_food >= foodRequiredToWin)
				{
					// player has reached the victory arms - WON
					
					var VictoryMessage = "My lord! We managed to gather enough food to survive the drought!" +"\n \n Congratulations!" + "\n \n All tough your citizen hate you, \n you've ensured the future of your kingdom for many generations." + "\n \n press the spacebar to keep playing. Escape to quit.";
					// Win needs at least foodRequiredToWin food (1000 by default) and is skipped
					// once playerAlreadyWon is set.
					guiStatusTextObj.text = VictoryMessage;

					guiStatusTextObj.material.color = Color.white; 
					var tempColor2 = guiStatusTextObj.material.color;
					tempColor2.a= 1f;
					guiStatusTextObj.material.color = tempColor2;

					guiBG_won.active = true;

					gameState = gameStates.gameWon;
					
				}else 
				{
					// Neither end condition holds, so the next day begins.
					gameState = gameStates.day;
				}
						
				break;
				
			case gameStates.infoScreen:
				break;
				
			case gameStates.gameOver:
				// Any key reloads the level by name, which restarts it and runs Start again.
				if(Input.anyKey)
					Application.LoadLevel("YouAreTheKing_mainLevel_1");
				break;
				
			case gameStates.gameWon:
				// Space hides the win screen and marks the win as seen, so play continues and the
				// win check is not repeated.
				if(Input.GetKeyUp(KeyCode.Space))
				{
					guiBG_won.active = false;
					guiStatusTextObj.text = string.Empty;
					playerAlreadyWon = true;
					gameState = gameStates.day;
				}
				break;
			
			default:
				break;
		
		}
	}
	
	public void Update () 
	{
		if(gameState == gameStates.building)
		{
			doubleClickPreventionCounter ++;
			if(buildingID == 1)
			{
				BuildHouse();
				
			}else if(buildingID == 2)
			{
				BuildFarm();
			}
		}
		
		// Escape quits from any state.
		if(Input.GetKeyUp(KeyCode.Escape))
			Application.Quit();
	}
	
	// ################################################################
	
	public void CalculateHappiness()
	{
		// if the workers rest they increase happiness gradually
		// if not, they decrease happiness gradually
		
		if(workerState != workerStates.rest)
		{
			// Only workers count, one point each per day: 5 workers on any order cost 5 happiness,
			// and 5 resting workers add 5.
			totalHappiness -= totalWorkers;
		}else
		{
			totalHappiness +=totalWorkers;
		}
		
	}
	
	public void TransformWorker()
	{
		// Candidates are all objects tagged "citizen"; with none found, only a status message is
		// shown.
		GameObject[] allNormalCitizen = GameObject.FindGameObjectsWithTag("citizen");

		if(allNormalCitizen.Length == 0)
		{

			updateStatusMessage("We don't have enough citizens that can be trained!" );
			
		}else 
		{

			// The int overload of Random.Range excludes its upper bound, so the index runs from 0
			// to Length minus 1.
			var randomCitizen = Random.Range(0, allNormalCitizen.Length);
			
			spawnPopulation homeScript;
			// The citizen's home reference is carried over to the new worker, which spawns at the
			// citizen's position and rotation before the citizen is destroyed.
			homeScript = ((citizenBehavior)allNormalCitizen[randomCitizen].GetComponent(typeof(citizenBehavior))).myHomeScript;

			GameObject newWorker;
			newWorker = (GameObject)Instantiate(workerPrefab, allNormalCitizen[randomCitizen].transform.position, allNormalCitizen[randomCitizen].transform.rotation);
			((workerBehavior)newWorker.GetComponent("workerBehavior")).myHomeScript = homeScript;

			Destroy(allNormalCitizen[randomCitizen]);
			// totalPopulation is left unchanged, so a trained worker moves from the citizen count
			// to the worker count in OnGUI's arithmetic.
			totalWorkers ++;
		}
		 		
	}
	
	/// <summary>
	/// Same steps as TransformWorker, but spawns soldierPrefab and increments totalSoldiers.
	/// </summary>
	public void TransformSoldier()
	{
		GameObject[] allNormalCitizen = GameObject.FindGameObjectsWithTag("citizen");

		if(allNormalCitizen.Length == 0)
		{

			updateStatusMessage("We don't have enough citizens that can be trained!" );
	
		}else 
		{
	
			var randomCitizen = Random.Range(0, allNormalCitizen.Length);

			spawnPopulation homeScript;
			homeScript = ((citizenBehavior)allNormalCitizen[randomCitizen].GetComponent(typeof(citizenBehavior))).myHomeScript;
	
			GameObject newSoldier;
			newSoldier = (GameObject)Instantiate(soldierPrefab, allNormalCitizen[randomCitizen].transform.position, allNormalCitizen[randomCitizen].transform.rotation);
			((soldierBehavior)newSoldier.GetComponent("soldierBehavior")).myHomeScript = homeScript;

			Destroy(allNormalCitizen[randomCitizen]);
			totalSoldiers ++;	
		}
		
	}
	
	public void BuildHouse()
	{
		 // Called every frame during building: the mouse ray tints the placement helper green over
		 // a "Placement_Grid" object and red elsewhere, and the helper follows the cursor.
		 var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		 RaycastHit hit;
		
		 // If the ray hits nothing, the helper stays where it is and clicks are ignored this
		 // frame.
		 if (Physics.Raycast (ray, out hit, Mathf.Infinity)) 
		 {
		 	if(hit.transform.gameObject.tag == "Placement_Grid")
		 	{
		 		placementHelper.transform.renderer.material.color = validPlacementColor;
		 	}else
		 	{
		 		placementHelper.transform.renderer.material.color = invalidPlacementColor;
		 	}
		 	
		 	// The house mesh is assigned only when the helper is shown again, since placing hides
		 	// it.
		 	if(placementHelper.active == false)
		 	{
		 		((MeshFilter)placementHelper.GetComponent(typeof(MeshFilter))).mesh = houseMesh;
		 		placementHelper.active = true;
		 	}
		 		 	
		 	placementHelper.transform.position = new Vector3(hit.point.x, hit.point.y + 0.01f , hit.point.z );
		 	
        	if(Input.GetMouseButtonUp(0) && doubleClickPreventionCounter > 20)
		 	{
		 		// A click off the grid returns without a message and keeps the building state, so
		 		// the player can try again.
		 		if(hit.transform.gameObject.tag != "Placement_Grid")
		 		{
		 			return;
		 		}
		 		
		 		// Turns the house's up axis to the surface normal; on flat ground the normal is
		 		// up, giving no rotation.
		 		var HouseRotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
		 	
		 		Instantiate(housePrefab, new Vector3(hit.point.x, hit.point.y -0.01f, hit.point.z), HouseRotation );
		 		
		 		placementHelper.active = false;
		 		
		 		// Stock is not checked again here, since OnGUI only enters building after checking
		 		// it.
		 		res_wood -= buildResHouse_Wood;
				res_stone -= buildResHouse_Stone;
				
				totalHouses ++;
				maxPopulation += populationIncreasePerHouse;
				doubleClickPreventionCounter = 0;
				
				// reset build method
				buildingID = 0;
				gameState = gameStates.day;
				
			}

		 }

		
	}
	
	/// <summary>
	/// Same placement flow as BuildHouse with the farm mesh and prefab, except that an off-grid
	/// click shows a message.
	/// </summary>
	public void BuildFarm()
	{
		 var ray = Camera.main.ScreenPointToRay (Input.mousePosition);
		 RaycastHit hit;
		
		 if (Physics.Raycast (ray, out hit, Mathf.Infinity)) 
		 {
		 	if(hit.transform.gameObject.tag == "Placement_Grid")
		 	{
		 		placementHelper.transform.renderer.material.color = validPlacementColor;
		 	}else
		 	{
		 		placementHelper.transform.renderer.material.color = invalidPlacementColor;
		 	}
		 	
		 	if(placementHelper.active == false)
		 	{
		 		((MeshFilter)placementHelper.GetComponent(typeof(MeshFilter))).mesh = farmMesh;
		 		placementHelper.active = true;
		 	}
		 		 	
		 	placementHelper.transform.position = new Vector3(hit.point.x, hit.point.y + 0.01f , hit.point.z );
		 	
		 	if(Input.GetMouseButtonUp(0) && doubleClickPreventionCounter > 20)
		 	{
		 		if(hit.transform.gameObject.tag != "Placement_Grid")
			 	{
			 		updateStatusMessage("Invalid Placmenet position!");
			 		return;
			 	}
		 		
		 		var FarmRotation = Quaternion.FromToRotation (Vector3.up, hit.normal);
		 	
		 		Instantiate(farmPrefab, new Vector3(hit.point.x, hit.point.y - 0.01f, hit.point.z), FarmRotation );
		 		
		 		placementHelper.active = false;
		 		
				res_wood -= buildResFarm_Wood;
				res_stone -= buildResFarm_Stone;
				// Farms only raise the farm count; they add no population room.
				totalFarms ++;
				
				// reset
				buildingID = 0;
				doubleClickPreventionCounter = 0;
				gameState = gameStates.day;
				
			}

		 }
		
	}
	
	public void OnGUI()
	{
		
		// Citizens are totalPopulation minus workers and soldiers; room works out to maxPopulation
		// minus totalPopulation. With max 8, population 5, 2 workers and 1 soldier: 2 citizens and
		// room for 3.
		var statText = "My lord our population consists of: " + (totalPopulation - totalWorkers - totalSoldiers) + " Citizens, " + totalWorkers +" Workers and "+ totalSoldiers+ " Soldiers. \nIn total we have room for "+ (maxPopulation -(totalPopulation - totalWorkers - totalSoldiers) - totalWorkers - totalSoldiers ) +" more citizens. ";
		string citiText = null;

		// Thresholds are strict, so the starting 200 reads "excited." and exactly 100 reads
		// "slightly annoyed."; at -800 or less citiText stays null, which joins into the text as
		// empty.
		if(totalHappiness > 700) {citiText = "extremily happy!";
		}else if(totalHappiness > 500) {citiText = "very happy!";
		}else if(totalHappiness > 300) {citiText = "midly happy.";
		}else if(totalHappiness > 100) {citiText = "excited.";
		}else if(totalHappiness > 0) {citiText = "slightly annoyed.";
		}else if(totalHappiness > -100){citiText = "angry!";
		}else if(totalHappiness > -400) {citiText = "very angry!";
		}else if(totalHappiness > -800) {citiText = "asking for your head!";}  
		
		var resourceText = "My lord we have " + "\n"+ res_wood + " counts of Wood," + "\n" + res_stone + " counts of stone," +"\n" + res_food +" counts of food and"+ "\n" + res_gold + " counts of gold."+ "\nand the people are " + citiText ;
		var dayText = daysPassed + " days have passed. "+ (maxDays-daysPassed) +" days remaing until the great drought.";
		
		GUI.Label(new Rect(10,10,600,44), statText);
		GUI.Label(new Rect(10,60,400,200), resourceText);
		GUI.Label(new Rect(Screen.width-370,10,500,22), dayText);
		
		switch(gameState)
		{

			// OnGUI runs more than once per frame, so this moves to day on the first call.
			case gameStates.player_input:
				gameState = gameStates.day;
				break;
				
			case gameStates.day:
		
				// The wood check comes before the stone check, so only one shortage is reported;
				// success only switches to building and leaves deduction to BuildHouse.
				if(GUI.Button(new Rect(10, Screen.height-70, 140,60), "Build a house \n population +4 \n("+ buildResHouse_Wood +" wood, " + buildResHouse_Stone + " stone)") )
				{
					if(buildResHouse_Wood >res_wood)
					{
						updateStatusMessage("Not enough wood my lord!");
						
					}else if ( buildResHouse_Stone > res_stone)
					{
						updateStatusMessage("Not enough stone my lord!");  
					}else
					{
						buildingID = 1;
						gameState = gameStates.building;
					}
					
				}
				
				if(GUI.Button(new Rect(160, Screen.height-70, 140,60), "Build a farm \n provides food \n("+ buildResFarm_Wood +" wood, " + buildResFarm_Stone + " stone)") )
				{
					if(buildResFarm_Wood >res_wood)
					{ 
						updateStatusMessage("Not enough wood my lord!");
						
					}else if ( buildResFarm_Stone > res_stone)
					{
						updateStatusMessage("Not enough stone my lord!");  
					}else
					{
						buildingID = 2;
						gameState = gameStates.building;
					}
					
				}
				
				// Training happens at once through TransformWorker; setting day again leaves the
				// state as it was.
				if(GUI.Button(new Rect(310, Screen.height-70, 130,60), "Train worker \n gathers resources \n (1 gold/day)") )
				{
					TransformWorker();
					gameState = gameStates.day;
				}
				if(GUI.Button(new Rect(450, Screen.height-70, 130,60), "Train soldier \n enforces work \n (2 gold/day)") )
				{
					TransformSoldier();
					gameState = gameStates.day;
				}
				
				string orderText = null;
				// buildHouse and buildFarm have no case, so with either order orderText stays null
				// and shows as empty.
				switch(workerState)
				{
					case workerStates.rest:
						orderText = "resting";
						break;
					case workerStates.gatherFood:
						orderText = "gathering food";
						break;
					case workerStates.gatherWood:
						orderText = "gathering wood";
						break;
					case workerStates.gatherStone:
						orderText = "gathering stone";
						break;
				}
				
				if(totalWorkers == 0)
				{
					GUI.Label(new Rect(Screen.width-440,Screen.height-70,400,22), "You dont have any workers to give orders to my lord!");
				}else
				{
					GUI.Label(new Rect(Screen.width-440,Screen.height-70,400,22), "Your workers are "+ orderText +". New orders my lord?");
					
				}
				
				// A new order only takes effect at the next end of day, through
				// CalculateHappiness.
				if(GUI.Button(new Rect(Screen.width-440,Screen.height-50,100,40), "Gather food") )
				{	
					workerState = workerStates.gatherFood;
					gameState = gameStates.day;
				}
				if(GUI.Button(new Rect(Screen.width-330,Screen.height-50,100,40), "Gather wood") )
				{	
					workerState = workerStates.gatherWood;
					gameState = gameStates.day;
				}
				if(GUI.Button(new Rect(Screen.width-220,Screen.height-50,100,40), "Gather stone") )
				{	
					workerState = workerStates.gatherStone;
					gameState = gameStates.day;
				}
				if(GUI.Button(new Rect(Screen.width-110,Screen.height-50,100,40), "Rest") )
				{
					workerState = workerStates.rest;
					gameState = gameStates.day;
				}
				break;
			
			case gameStates.building:
				// The building state shows only this prompt; placement itself runs in Update.
				GUI.Label(new Rect(Screen.width/2-100,50,200,22), "Where do you want to build it?");
				break;
				
			case gameStates.endOfDay:
				break;
				
			case gameStates.infoScreen:
				break;
				
			case gameStates.gameOver:
				break;
				
			case gameStates.gameWon:
				break;
				
		}
		
	}
	
	
	public void updateStatusMessage(string txt) 
	{
		guiStatusTextObj.text = txt;
		// Stopping by name ends any earlier FadeAlpha, so two fades never lower the same alpha at
		// once.
		StopCoroutine("FadeAlpha");
		StartCoroutine("FadeAlpha");		
	}
	
	public IEnumerator FadeAlpha()
	{
		
		// Shows the message at full opacity for 2 seconds before fading.
		guiStatusTextObj.material.color = Color.white;
		var tempColor = guiStatusTextObj.material.color;
		tempColor.a= 1f;
		guiStatusTextObj.material.color = tempColor;
		
		yield return new WaitForSeconds(2f);
		
		// fade out
		var tempColor2 = guiStatusTextObj.material.color;
		tempColor2.a= 1f;
		guiStatusTextObj.material.color = tempColor2;
		
		while(guiStatusTextObj.material.color.a > 0) {
			
			yield return null;
			// Alpha falls by deltaTime/4 each frame, so it takes about 4 seconds: at 60 fps each
			// step is about 0.004, about 240 frames.
			var alphaValue = guiStatusTextObj.material.color.a - Time.deltaTime/4;
			var tempColor3 = guiStatusTextObj.material.color;
			tempColor3.a= alphaValue;
			guiStatusTextObj.material.color = tempColor3;
		}
		
		// Clears the text once it is fully transparent.
		guiStatusTextObj.text = string.Empty;
	}
}
