/*
 * A body slot that, given a status, places one child instance of each named part from
 * PartReporitory at its own position. Parts in slots whose key ends in _destro or _destra are
 * turned +90 degrees about x, all others -90.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

[RequireComponent(typeof(BoxCollider))]
public class Slot : MonoBehaviour {


	public Slot.Status status;

	public Slot.SlotKey slotKey;

	public void setStatus(Slot.Status status)
	{
		this.status = status;
		findAndInstantiateParts();
	}
	public void findAndInstantiateParts()
	{
		// partNames is read directly, so status and its list must be set first.
		List<string> partNames = status.partNames;

		foreach(string partName in partNames)
		{
			GameObject go = PartReporitory.instance.findPartByName(partName);

			// Instances are created at the slot's position and parented to it.
			GameObject goInstantiated = Instantiate(go,this.transform.position,Quaternion.identity);
			goInstantiated.transform.SetParent(this.transform);

			if(slotKey == SlotKey.avambraccio_destro || slotKey == SlotKey.braccio_destro || slotKey == SlotKey.coscia_destra || slotKey == SlotKey.gamba_destra )
			{
				goInstantiated.transform.localEulerAngles = new Vector3(90.0f,0,0);
			}
			else
			{
				goInstantiated.transform.localEulerAngles = new Vector3(-90.0f,0,0);
			}
		}
	}

	public class Status
	{
		public List<string> partNames;

	}

	[System.Serializable]
	public enum SlotKey
	{
		/// <summary>
		/// First value, so an unassigned SlotKey field defaults to nothing.
		/// </summary>
		nothing,
		coscia_destra,
		coscia_sinistra,
		gamba_destra,
		gamba_sinistra,
		corpo,
		testa,
		avambraccio_destro,
		avambraccio_sinistro,
		braccio_destro,
		braccio_sinistro
	}
}
