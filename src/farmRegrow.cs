/*
 * Keeps a farm's wheat stock, adding wheatGrowRate on every end-of-day physics step while the
 * stock is under maxWheat, and handing wheat out through Harvest. Every change redraws both field
 * meshes by height and color.
 */
using UnityEngine;

public class farmRegrow : MonoBehaviour {

	public int wheatAvailable;
	public int wheatGrowRate = 4;
	public int maxWheat = 20;
	private worldCtrl worldCtrl;
	public Transform wheatField1;
	public Transform wheatField2;
	
	public Color fieldEmptyColor;
	public Color fieldFullColor;

	public virtual void Awake () {
		worldCtrl = (worldCtrl) GameObject.Find("00_worldCtrl").GetComponent("worldCtrl");
		UpdateFields();
	}
	
	public virtual void FixedUpdate () {
		gameStates gameState;
		gameState = worldCtrl.gameState;
		if(gameState == gameStates.endOfDay) {
			// The check happens before adding, so the stock can pass the cap: 18 becomes 22.
			if(wheatAvailable < maxWheat) {
				wheatAvailable += wheatGrowRate;
				UpdateFields();
			}
		}
	}
	
	public virtual int Harvest(int wantedAmount) {
		int wheatTaken = 0;
		if(wheatAvailable == 0) {
			return wheatTaken;
		}else{
			// Gives the smaller of the stock and the request, e.g. 5 left and 8 wanted returns 5.
			if(wheatAvailable < wantedAmount) wheatTaken = wheatAvailable; else wheatTaken = wantedAmount;
			wheatAvailable -= wheatTaken;
			UpdateFields();
			return wheatTaken;
		}
	}
	
	public virtual void UpdateFields () {
		// Integer division: 7 wheat gives height 1 and the empty color, while 8 gives height 2 and
		// the full color.
		float fieldHeight = Mathf.Clamp(wheatAvailable / 4, 1, 10);
		Vector3 scale1 = wheatField1.localScale;
		scale1.z = fieldHeight;
		wheatField1.localScale = scale1;
		Vector3 scale2 = wheatField2.localScale;
		scale2.z = fieldHeight;
		wheatField2.localScale = scale2;
		if(fieldHeight < 2 ) {
			wheatField1.gameObject.renderer.material.color = fieldEmptyColor;
			wheatField2.gameObject.renderer.material.color = fieldEmptyColor;
		}else{
			wheatField1.gameObject.renderer.material.color = fieldFullColor;
			wheatField2.gameObject.renderer.material.color = fieldFullColor;
		}
	}
}
