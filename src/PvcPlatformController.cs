using UnityEngine;

public class PvcPlatformController : PlatformController {
	#region
	public static PvcPlatformController instancePvc;


	#endregion
	
	// Use this for initialization
	void Start () {
		
		PvcPlatformController.instancePvc = this;
		
	}
	

	
	// Update is called once per frame
	void Update () {
		
	}
}
