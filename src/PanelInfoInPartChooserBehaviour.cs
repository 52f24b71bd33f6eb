using UnityEngine;
using UnityEngine.UI;

public class PanelInfoInPartChooserBehaviour : MonoBehaviour {


	#region
	public GameObject relativeTo;
	public Text costText;
	#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		// Follows the tracked object every frame, one world unit below it; relativeTo must be
		// assigned or this throws.
		this.transform.position = relativeTo.transform.position+Vector3.down;
	}
}
