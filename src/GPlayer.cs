using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// An army in the arena: its golems, the ones selected, the progress it spends and earns, where it
/// spawned and the signal that marks its orders.
/// </summary>
public class GPlayer : MonoBehaviour {

	#region
	public HashSet<GameObject> GolemGos;
	public HashSet<GameObject> SelectedGolemGos = new HashSet<GameObject>();
	public GolemMaster.Status status;
	public Vector3 initialPosition;
	public GameObject signal;
	#endregion
}
