using UnityEngine;

/// <summary>
/// The point the arena camera looks at; golems draw their lines to it.
/// </summary>
public class CameraTarget : MonoBehaviour {

	public static CameraTarget instance;

	// Use this for initialization
	void Start () {
		instance = this;
	}
}
