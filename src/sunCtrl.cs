/*
 * Swings the sun around sunTarget during the day. sunSpeed is 180 divided by
 * worldCtrl.dayTotalCycles degrees per step, so 900 cycles give 0.2 degrees per step and half a
 * turn per day.
 */
using UnityEngine;

public class sunCtrl : MonoBehaviour {
	
	public worldCtrl worldCtrl;
	public Camera mainCam;
	public Transform sunTarget;
	
	//--- Sky and sun color resources ---
	public float sunSpeed;
	public Color skyColor1;
	public Color skyColor2;
	public float duration = 3.0f;
	private Vector3 origPos;
	
	public virtual void Awake () {
		sunSpeed = 180f/worldCtrl.dayTotalCycles;
		origPos = transform.position;
	}
	
	public virtual void FixedUpdate () {
		gameStates gameState;
		gameState = worldCtrl.gameState;
		if(gameState == gameStates.day) {
			//Rotate sun
			transform.RotateAround (sunTarget.position, transform.right, sunSpeed);
		}
		
		//Stop sun at 0deg short of reaching it ;)
		if(transform.eulerAngles.y > 179) if(transform.eulerAngles.y >= 180) transform.RotateAround (sunTarget.position, transform.right, sunSpeed*2);
	}
}
