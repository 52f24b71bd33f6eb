using UnityEngine;

/// <summary>
/// Holds no behaviour; the loading panel's visibility is switched by PvcLevel.run.
/// </summary>
public class PanelLoading: MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}
}
