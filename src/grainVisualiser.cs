/*
 * Scales the grain pile uniformly with the food stock, so 2500 food gives scale 1 and 1250 gives
 * 0.5, refreshing at start and on every end-of-day physics step.
 */
using UnityEngine;

public class grainVisualiser : MonoBehaviour {

	private worldCtrl worldCtrl;
	
	public virtual void Awake () {
		worldCtrl = (worldCtrl) GameObject.Find("00_worldCtrl").GetComponent("worldCtrl");
	}
	
	/// <summary>
	/// Runs after Awake has found worldCtrl.
	/// </summary>
	public virtual void Start () {
		UpdateScale();
	}
	
	public virtual void FixedUpdate () {
		gameStates gameState;
		gameState = worldCtrl.gameState;
		if(gameState == gameStates.endOfDay) UpdateScale();
	}
	
	public virtual void UpdateScale () {
		float scaleFactor = worldCtrl.res_food / 2500f;
		Vector3 scale = transform.localScale;
		scale.x = scaleFactor;
		transform.localScale = scale;
		scale = transform.localScale;
		scale.y = scaleFactor;
		transform.localScale = scale;
		scale = transform.localScale;
		scale.z = scaleFactor;
		transform.localScale = scale;
	}
}
