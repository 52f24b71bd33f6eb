using UnityEngine;

/// <summary>
/// Army manager scene: once the progress has loaded, one golem per saved golem walks about.
/// </summary>
public class ArmyManager : MonoBehaviour {

	public static ArmyManager instance;

	bool golemsPlaced;

	// Use this for initialization
	void Start () {
		instance = this;
	}

	// Update is called once per frame
	void Update () {
		if (golemsPlaced || GolemMaster.instance == null || GolemMaster.instance.loading || GolemMaster.instance.status == null)
			return;

		golemsPlaced = true;
		for (int i = 0; i < GolemMaster.instance.status.golemStatuses.Count; i++) {
			GameObject golem = Instantiate (ApplicationSession.instance.golemPrefab);
			golem.GetComponent<Golem> ().SetStatus (GolemMaster.instance.status.golemStatuses [i]);
			// Five to a row, three units apart.
			golem.transform.position = new Vector3 ((i % 5) * 3 - 6, 0, (i / 5) * 3 - 3);
		}
	}
}
