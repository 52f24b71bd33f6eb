using UnityEngine;

public class PanelCheatsBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
		// The cheats panel stays visible only in the editor; in a player build it is hidden on
		// start.
		if(!Application.isEditor)
		{
			this.gameObject.SetActive(false);
		}
	}
}
