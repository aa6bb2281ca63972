/*
 * Loads the named scene while any key but Escape is held and quits when Escape is released.
 */
using UnityEngine;

public class loadLevelOnAnyKey : MonoBehaviour {
	
	public string loadLevelName = "YouAreTheKing_mainLevel_1";
	
    public virtual void Update () {
        if (Input.anyKey && !Input.GetKey(KeyCode.Escape)) Application.LoadLevel(loadLevelName);
        if (Input.GetKeyUp(KeyCode.Escape)) Application.Quit();
    }
}
