using UnityEngine;

/// <summary>
/// The player's army. A click on one of its golems toggles its selection, a click on another
/// player's golem makes it the target of the selected golems, and a click elsewhere sends them there.
/// </summary>
public class GPlayerHuman : GPlayer {

	// Update is called once per frame
	void Update () {
		RaycastHit hit;
		if (!Input.GetMouseButtonDown (0) || !Physics.Raycast (Camera.main.ScreenPointToRay (Input.mousePosition), out hit))
			return;

		Golem golem = hit.collider.GetComponentInParent<Golem> ();
		if (golem != null && GolemGos.Contains (golem.gameObject)) {
			golem.toggleSelected ();
		} else if (golem != null) {
			foreach (GameObject selected in SelectedGolemGos)
				selected.GetComponent<Golem> ().SetTargetObject (golem.gameObject);
		} else {
			foreach (GameObject selected in SelectedGolemGos)
				selected.GetComponent<Golem> ().SetExplicitTarget (hit.point);
			signal.transform.position = hit.point;
			signal.SetActive (true);
		}
	}
}
