/*
 * Gives a part its color once, on its first Update, and while it is a direct child of the
 * PartChooser spins it about its local x axis at 40 degrees per second.
 */
using UnityEngine;
using System.Collections.Generic;

[RequireComponent(typeof(MeshCollider))]
[RequireComponent(typeof(MeshRenderer))]
public class Part : MonoBehaviour {

	#region
	public List<Slot.SlotKey> slotKeys;
	
	public Color color = Color.blue;
	public bool colorResetted = false;
	public PartsInfo.PartValue partValue;
	public bool affordable;
	#endregion

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
		if(!colorResetted)
		{
			this.GetComponent<Renderer>().material.color = color;
			this.colorResetted = true;
		}

		if(PartChooser.instance != null && this.transform.parent == PartChooser.instance.transform )
		{
			this.transform.Rotate(new Vector3(40*Time.deltaTime,0,0));

		}
	}
}
