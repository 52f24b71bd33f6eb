/*
 * Keeps the player's progress (golem statuses, credits, score and pvc level) and stores it as JSON
 * in PlayerPrefs under one key. Start loads it in a coroutine and falls back to a default status
 * when the key is missing. Saved data with fewer golems than the default is padded. loading and
 * saving are true while their coroutines are between steps, and Reset deletes the key and loads
 * again.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class GolemMaster : MonoBehaviour {
	public static GolemMaster instance;

	/// <summary>
	/// Serializable so that JsonUtility can write and read it, with its nested golem statuses.
	/// </summary>
	[Serializable]
	public class Status
	{
		public List<Golem.Status> golemStatuses;
		public float credits;
		public float score;
		public int pvcLevel;


		/// <summary>
		/// Builds a starter golem: ten slots, each with a level-one part in blue.
		/// </summary>
		public static Golem.Status CreateDefaultGolemStatus ()
		{

			Golem.Status golemStatus = new Golem.Status ();
			golemStatus.partSlotPairs = new List<Golem.PartSlotPair> ();


			golemStatus.partSlotPairs.Add (new Golem.PartSlotPair (Slot.SlotKey.avambraccio_destro,  "upperarm_1",Color.blue));
			golemStatus.partSlotPairs.Add (new Golem.PartSlotPair (Slot.SlotKey.avambraccio_sinistro,"upperarm_1", Color.blue ));
			golemStatus.partSlotPairs.Add (new Golem.PartSlotPair (Slot.SlotKey.braccio_destro,     "forearm_1",Color.blue ));
			golemStatus.partSlotPairs.Add (new Golem.PartSlotPair (Slot.SlotKey.braccio_sinistro,       "forearm_1", Color.blue));
			golemStatus.partSlotPairs.Add (new Golem.PartSlotPair (Slot.SlotKey.corpo,    "body_1", Color.blue));
			golemStatus.partSlotPairs.Add (new Golem.PartSlotPair (Slot.SlotKey.coscia_destra,     "upperleg_1"  , Color.blue));
			golemStatus.partSlotPairs.Add (new Golem.PartSlotPair (Slot.SlotKey.coscia_sinistra,    "upperleg_1", Color.blue ));
			golemStatus.partSlotPairs.Add (new Golem.PartSlotPair (Slot.SlotKey.gamba_destra,         "foreleg_1", Color.blue ));
			golemStatus.partSlotPairs.Add (new Golem.PartSlotPair (Slot.SlotKey.gamba_sinistra,  "foreleg_1", Color.blue ));
			golemStatus.partSlotPairs.Add (new Golem.PartSlotPair (Slot.SlotKey.testa,       "head_1", Color.blue));
			
			return golemStatus;
		}
		/// <summary>
		/// Defaults: pvc level 1, 2500 credits, score 0 and 15 starter golems.
		/// </summary>
		public static Status getDefaultStatus ()
		{
			Status defaultStatus = new Status ();

			defaultStatus.pvcLevel = 1;
			defaultStatus.credits = 2500;
			defaultStatus.score = 0;

			defaultStatus.golemStatuses = new List<Golem.Status> ();
			for (int i = 0; i < 15; i++) {
				Golem.Status golemStatus = CreateDefaultGolemStatus ();
				defaultStatus.golemStatuses.Add (golemStatus);
			}
			return defaultStatus;
		}
	}


	public Status status;

	public bool loading;
	public bool saving;
	// Use this for initialization
	void Start ()
	{
		instance = this;
		StartCoroutine (Load ());
	}

	IEnumerator Load ()
	{
		loading = true;
		yield return null;
		// The default status is serialized and passed as the fallback string, so a missing key
		// yields the default after parsing.
		status = JsonUtility.FromJson<Status> (PlayerPrefs.GetString ("golemmaster", JsonUtility.ToJson (Status.getDefaultStatus ())));
		loading = false;
        
		yield return null;
		// The first golem becomes the one to edit; the list is then padded, so a save holding 12
		// golems gains 3 starter golems.
		ApplicationSession.instance.selectedGolemForEdit = status.golemStatuses [0];
        
		while (status.golemStatuses.Count < Status.getDefaultStatus ().golemStatuses.Count) {
			status.golemStatuses.Add (Status.CreateDefaultGolemStatus ());
		}
		yield return null;
	}

	public void SaveGolemMaster ()
	{
		StartCoroutine (Save ());
	}

	IEnumerator Save ()
	{
		saving = true;
		yield return null;
		// Writes the whole status as JSON under the key that Load reads.
		PlayerPrefs.SetString ("golemmaster", JsonUtility.ToJson (status));
		saving = false;
		yield return null;
	}

	/// <summary>
	/// With the key deleted, Load parses the default status.
	/// </summary>
	public void Reset ()
	{
		PlayerPrefs.DeleteKey ("golemmaster");
		StartCoroutine (Load ());
	}

	void Update ()
	{

	}

	/// <summary>
	/// Total worth: free credits plus the cost of every part worn by every golem, found by part
	/// name. With 300 credits and two golems whose parts cost 1000 each, the total is 2300.
	/// </summary>
	public float getTotalCredits(){
		float credits = 0;
		credits += status.credits;
		foreach (Golem.Status golemStatus in status.golemStatuses) {
			foreach (Golem.PartSlotPair pair in golemStatus.partSlotPairs) {
				PartsInfo.PartValue value = PartsInfo.partValueByName (pair.partname);
				credits += value.cost;		
			}
		}

		return credits;
	}
}
