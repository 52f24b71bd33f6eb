/*
 * Start publishes this component through the static instance field for other code.
 */
using UnityEngine;

public class PlatformController : MonoBehaviour {

	#region
	public static PlatformController instance;


	#endregion

	// Use this for initialization
	void Start () {

		PlatformController.instance = this;

	
	}
}
