/*
 * Holds the scene's part objects and, in Start, attaches each PartsInfo entry to the part with the
 * same GameObject name, so every entry needs such a part.
 */
using UnityEngine;
using System.Collections.Generic;

public class PartReporitory : MonoBehaviour {

	#region
	public static PartReporitory instance;

	public List<Part> parts;
	#endregion


	// Use this for initialization
	void Start () {
		PartReporitory.instance = this;

		foreach(PartsInfo.PartValue value in PartsInfo.partValues)
		{
			GameObject go = this.findPartByName(value.partName);
			go.GetComponent<Part>().partValue = value;
		}
	}

	/// <summary>
	/// Skips null entries; the first name match wins, otherwise null.
	/// </summary>
	public GameObject findPartByName(string partname)
	{
		foreach(Part p in PartReporitory.instance.parts)
		{
			if(p != null && p.gameObject.name.Equals(partname))
				return p.gameObject;
		}

		return null;
	}

}
