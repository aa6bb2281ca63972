/*
 * Makes a building rise: Awake flattens its height to 0.01, and each physics step adds buildSpeed
 * until it passes the original height, overshooting by up to one step.
 */
using UnityEngine;

public class constructionScript : MonoBehaviour {

	public float originalSizeY;
	public float buildSpeed = 0.02f;
	
	
	public virtual void Awake () {
		originalSizeY = transform.localScale.y;
		Vector3 scale = transform.localScale;
		scale.y = 0.01f;
		transform.localScale = scale;
	}
	
	public virtual void FixedUpdate () {
		if(transform.localScale.y <= originalSizeY) {
			Vector3 scale = transform.localScale;
			scale.y = transform.localScale.y + buildSpeed;
			transform.localScale = scale;
		}
	}


}
