using UnityEngine;
using UnityEngine.SceneManagement;
using System.Collections.Generic;

/// <summary>
/// The session object, kept across scene loads with GolemMaster and PartReporitory: the golem being
/// edited, the shared prefabs and colours, saving, and random golems.
/// </summary>
public class ApplicationSession : MonoBehaviour {

	public static ApplicationSession instance;

	#region
	public Golem.Status selectedGolemForEdit;
	public GameObject golemPrefab;
	public GameObject explosionPrefab;
	public Material matGreen;
	public Color[] colors;
	#endregion

	// Use this for initialization
	void Start () {
		instance = this;
		DontDestroyOnLoad (this.gameObject);
	}

	public void Save () {
		GolemMaster.instance.SaveGolemMaster ();
	}

	public void ToArmyManager () {
		SceneManager.LoadScene ("ArmyManager");
	}

	/// <summary>
	/// Gives every slot of the golem a random part that fits it, keeping the slot's colour, and
	/// rebuilds the golem. For the player the budget is the credits plus the worth of the worn parts,
	/// only parts the score unlocks are drawn and the player pays the difference; for a computer golem
	/// the budget is credits. A part is drawn only if what is left still pays the cheapest part of
	/// every slot after it; a slot where nothing can be drawn keeps its part.
	/// </summary>
	public GameObject rollGolem (GameObject golem, bool player, float credits) {
		Golem.Status status = golem.GetComponent<Golem> ().status;
		if (player) {
			credits = GolemMaster.instance.status.credits;
			foreach (Golem.PartSlotPair pair in status.partSlotPairs)
				credits += PartsInfo.partValueByName (pair.partname).cost;
		}

		for (int i = 0; i < status.partSlotPairs.Count; i++) {
			Golem.PartSlotPair pair = status.partSlotPairs [i];
			float reserve = 0;
			for (int j = i + 1; j < status.partSlotPairs.Count; j++)
				reserve += cheapestPart (status.partSlotPairs [j].slotkey, player);

			List<Part> drawable = new List<Part> ();
			foreach (Part part in PartReporitory.instance.parts) {
				if (fits (part, pair.slotkey, player) && part.partValue.cost + reserve <= credits)
					drawable.Add (part);
			}
			if (drawable.Count > 0)
				pair.partname = drawable [Random.Range (0, drawable.Count)].name;
			credits -= PartsInfo.partValueByName (pair.partname).cost;
			// As confirmWear does, the session golem gets the new part too, so a reload shows it.
			if (player)
				selectedGolemForEdit.setPart (new Golem.PartSlotPair (pair.slotkey, pair.partname, pair.color));
		}
		if (player)
			GolemMaster.instance.status.credits = Mathf.Max (0, credits);

		golem.GetComponent<Golem> ().SetStatus (status);
		return golem;
	}

	bool fits (Part part, Slot.SlotKey slotKey, bool player) {
		return part != null && part.slotKeys.Contains (slotKey) &&
			(!player || part.partValue.minScore <= GolemMaster.instance.status.score);
	}

	float cheapestPart (Slot.SlotKey slotKey, bool player) {
		float cheapest = 0;
		foreach (Part part in PartReporitory.instance.parts) {
			if (fits (part, slotKey, player) && (cheapest == 0 || part.partValue.cost < cheapest))
				cheapest = part.partValue.cost;
		}
		return cheapest;
	}
}
