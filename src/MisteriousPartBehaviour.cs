using UnityEngine;

/// <summary>
/// Placeholder for a locked part. Each frame it turns about two axes by a fresh random amount of up
/// to 50 degrees per second.
/// </summary>
public class MisteriousPartBehaviour : MonoBehaviour {

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
		transform.Rotate(Vector3.left* 50 * Time.deltaTime*Random.value);
		transform.Rotate(Vector3.down* 50 * Time.deltaTime*Random.value);
	}
}
