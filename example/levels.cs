/*
 * The game's two levels, built in code where Unity would load scene files: the title, and the main
 * level with the objects, prefabs and fields that the scripts look up and read. Plain boxes in
 * plain colours and blank meshes stand for the art.
 */
using UnityEngine;

/// <summary>
/// Fills frameLoop.levels with builders; frameLoop.load clears the scene, runs the builder, then
/// calls Awake on the behaviours of active objects in the scene, so every field set here is in
/// place before any script wakes.
/// </summary>
public static class levels {

	public const string title = "title";
	public const string main = "YouAreTheKing_mainLevel_1";

	public static void register() {
		// The title holds a single object whose only script is loadLevelOnAnyKey; the lambda's
		// return value is dropped, since the dictionary stores plain Actions.
		frameLoop.levels[title] = () => new GameObject("title").AddComponent<loadLevelOnAnyKey>();
		// Stored as a method, buildMain runs again on every load, so each load of the main level
		// builds a fresh worldCtrl and fresh prefabs.
		frameLoop.levels[main] = buildMain;
	}

	// An object with a plain coloured body, placed in world units.
	static GameObject body(string name, string tag, Vector3 position, Vector3 scale, Color color, GameObject parent) {
		GameObject g = new GameObject(name);
		g.tag = tag;
		g.transform.position = position;
		g.transform.localScale = scale;
		g.AddComponent<Renderer>().material.color = color;
		// The parent is set last, and Transform.parent keeps the world position, so a child keeps
		// the position given here: wheatField1 at (-0.25, 0.05, 0) under a farm at the origin gets
		// that as its local offset.
		if (parent != null) g.transform.parent = parent.transform;
		return g;
	}

	static GameObject hidden(GameObject g) {
		// An inactive object is skipped by GameObject.Find, FindGameObjectsWithTag, Raycast and
		// the frame loop's calls to its scripts.
		g.active = false;
		return g;
	}

	static void buildMain() {
		worldCtrl world = new GameObject("00_worldCtrl").AddComponent<worldCtrl>();
		world.guiStatusTextObj = new GameObject("guiStatusText").AddComponent<GUIText>();
		world.placementHelper = hidden(body("placementHelper", "Untagged", new Vector3(), new Vector3(0.5f, 0.5f, 0.5f), Color.green, null));
		world.placementHelper.AddComponent<MeshFilter>();
		world.houseMesh = new Mesh();
		world.farmMesh = new Mesh();
		world.guiBG_lost = hidden(new GameObject("guiBG_lost"));
		world.guiBG_won = hidden(new GameObject("guiBG_won"));

		new GameObject("populationSpawnPosition").transform.position = new Vector3(0, 0.05f, -5);
		GameObject ground = body("ground", "Untagged", new Vector3(0, -0.5f, 0), new Vector3(40, 1, 40), new Color(0.3f, 0.5f, 0.2f), null);
		// Raycast treats each box as the object's scale around its position, so this box spans y
		// from -1 to 0 and its top is the visible ground at y 0.
		ground.AddComponent<BoxCollider>();
		// The only Placement_Grid box, 8 by 8 around the origin with its top at y 0.05, so a ray
		// straight down from the camera at (0, 12, 0) enters it at 11.95, before the ground at 12.
		body("buildingGround", "Placement_Grid", new Vector3(), new Vector3(8, 0.1f, 8), new Color(0.5f, 0.6f, 0.3f), null).AddComponent<BoxCollider>();
		body("forest", "forest", new Vector3(-3, 0.05f, -5), new Vector3(1, 2, 1), new Color(0.1f, 0.4f, 0.1f), null);
		body("forest", "forest", new Vector3(-3, 0.05f, -7), new Vector3(1, 2, 1), new Color(0.1f, 0.4f, 0.1f), null);
		body("stone", "stone", new Vector3(3, 0.05f, -5), new Vector3(1, 1, 1), new Color(0.5f, 0.5f, 0.5f), null);
		body("stone", "stone", new Vector3(3, 0.05f, -7), new Vector3(1, 1, 1), new Color(0.5f, 0.5f, 0.5f), null);

		GameObject cameraObj = new GameObject("Main Camera");
		cameraObj.tag = "MainCamera";
		cameraObj.transform.position = new Vector3(0, 12, 0);
		// Euler(90, 0, 0) turns forward (0, 0, 1) into (0, -1, 0), so the camera looks straight
		// down and the screen centre's ray falls on the building grid.
		cameraObj.transform.rotation = Quaternion.Euler(90, 0, 0);
		sunCtrl sun = new GameObject("sun").AddComponent<sunCtrl>();
		sun.transform.position = new Vector3(0, 0, -10);
		sun.worldCtrl = world;
		sun.mainCam = cameraObj.AddComponent<Camera>();
		sun.sunTarget = ground.transform;
		body("grainPile", "Untagged", new Vector3(1, 0.05f, -5), new Vector3(1, 1, 1), Color.yellow, null).AddComponent<grainVisualiser>();

		GameObject citizen = body("citizen", "citizen", new Vector3(), new Vector3(0.1f, 0.2f, 0.1f), new Color(0.8f, 0.6f, 0.4f), null);
		citizen.AddComponent<citizenBehavior>().carryBox = body("carryBox", "Untagged", new Vector3(0, 0.15f, 0), new Vector3(0.08f, 0.08f, 0.08f), Color.white, citizen);

		GameObject worker = body("worker", "worker", new Vector3(), new Vector3(0.1f, 0.2f, 0.1f), new Color(0.4f, 0.4f, 0.8f), null);
		workerBehavior workerScript = worker.AddComponent<workerBehavior>();
		workerScript.carryBox = body("carryBox", "Untagged", new Vector3(0, 0.15f, 0), new Vector3(0.08f, 0.08f, 0.08f), Color.white, worker);
		GameObject cloud = new GameObject("angryCloud");
		cloud.transform.parent = worker.transform;
		workerScript.angryCloud = cloud.AddComponent<ParticleEmitter>();

		GameObject soldier = body("soldier", "Untagged", new Vector3(), new Vector3(0.1f, 0.2f, 0.1f), new Color(0.8f, 0.2f, 0.2f), null);
		soldier.AddComponent<soldierBehavior>().riotCompleteEffect = frameLoop.prefab(new GameObject("riotCompleteEffect"));

		GameObject house = body("house", "Untagged", new Vector3(), new Vector3(0.5f, 0.5f, 0.5f), new Color(0.6f, 0.4f, 0.2f), null);
		house.AddComponent<constructionScript>();
		// frameLoop.prefab removes the citizen and its carryBox from the scene, so the level
		// starts with no citizens; an Instantiate of it copies both and points the copy's carryBox
		// at the copied box.
		house.AddComponent<spawnPopulation>().populationPrefab = frameLoop.prefab(citizen);

		GameObject farm = body("farm", "food", new Vector3(), new Vector3(1, 0.1f, 1), new Color(0.4f, 0.3f, 0.2f), null);
		farm.AddComponent<constructionScript>();
		farmRegrow fields = farm.AddComponent<farmRegrow>();
		fields.wheatField1 = body("wheatField1", "Untagged", new Vector3(-0.25f, 0.05f, 0), new Vector3(0.4f, 0.1f, 1), Color.white, farm).transform;
		fields.wheatField2 = body("wheatField2", "Untagged", new Vector3(0.25f, 0.05f, 0), new Vector3(0.4f, 0.1f, 1), Color.white, farm).transform;
		fields.fieldEmptyColor = new Color(0.5f, 0.4f, 0.2f);
		fields.fieldFullColor = new Color(0.9f, 0.8f, 0.2f);

		// These calls run inside the builder, before load wakes the scene, so the templates'
		// scripts never get Awake or Start; only their Instantiate copies do.
		world.housePrefab = frameLoop.prefab(house);
		world.farmPrefab = frameLoop.prefab(farm);
		world.workerPrefab = frameLoop.prefab(worker);
		world.soldierPrefab = frameLoop.prefab(soldier);
	}
}
