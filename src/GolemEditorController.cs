/*
 * Runs the golem editor scene: it shows one saved golem, lists the parts that fit a chosen slot,
 * and lets the player buy and wear a part. Update waits until a golem status with parts is
 * selected, then applies it to the golem, colors the color buttons and builds the chooser once.
 * After that it turns clicks into either a part selection or a slot change. SetSelectedSlotKey
 * rebuilds the chooser and its price panels each time the slot, color or worn part changes. The
 * golemInitialized flag is shared: NextGolem, PrevGolem and Roll clear it so that the next Update
 * repeats the setup.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class GolemEditorController : MonoBehaviour
{
	/// <summary>
	/// Assigned in Start, so other scripts can reach the controller through it only after Start has
	/// run.
	/// </summary>
	public static GolemEditorController instance;

	public GameObject ApplicationObjectsPrefab;

	/// <summary>
	/// Slot whose parts the chooser lists; Slot.SlotKey.nothing means no slot, and setSelectedColor
	/// then skips recoloring.
	/// </summary>
	public Slot.SlotKey selectedSlotKey;
	public GameObject golem;
	public GameObject panelNoMoney;
	public GameObject canvasWorldSpace;
	public GameObject PanelInfoInPartChooserPrefab;
	public GameObject panelInfoPartSelected;
	public GameObject panelInfoPartWeared;
	public GameObject panelInfoGolem;
	public GameObject misteriousPartPrefab;
	public Color selectedColor = Color.blue;
	
	/// <summary>
	/// Chooser entry the player last clicked while it was affordable; confirmWear reads its cost
	/// and its name with "(Clone)" removed.
	/// </summary>
	public GameObject selectedPartGo;
	/// <summary>
	/// False until Update has applied the selected golem status and built the chooser.
	/// </summary>
	bool golemInitialized;
	// Use this for initialization
	void Start ()
	{
		instance = this;
	
		// The application prefab is instantiated only when no ApplicationSession is found, so this
		// adds at most one.
		if (FindObjectOfType<ApplicationSession> () == null) {
			Instantiate (ApplicationObjectsPrefab);
		}
		panelNoMoney.SetActive (false);
		panelInfoPartSelected.SetActive (false);
		panelInfoPartWeared.SetActive (false);
		golemInitialized = false;
		// Gravity is switched off so the golem on display does not fall.
		golem.GetComponent<Rigidbody> ().useGravity = false;
	}
	/// <summary>
	/// Recolors every Part under the chooser when a slot is selected, then rebuilds the chooser for
	/// the same slot so the new entries also take the color; reposition is false, so the chooser is
	/// not slid.
	/// </summary>
	public void setSelectedColor (Color color)
	{
		selectedColor = color;
		if (selectedSlotKey != Slot.SlotKey.nothing) {
			GameObject partChooser = PartChooser.instance.gameObject;
			Part[] partChildren = partChooser.GetComponentsInChildren<Part> ();
			foreach (Part part in partChildren) {
				part.color = selectedColor;
				part.colorResetted = false;
			}

		}
		SetSelectedSlotKey (selectedSlotKey, false);
	}
	/// <summary>
	/// Sums cost, damage, speed and hp over every Part under the golem and appends each non-null
	/// effect name in brackets; with parts costing 500 and 1200, cost shows as "1,700" (the
	/// "##,##0" format adds group separators and prints 0 for zero).
	/// </summary>
	public void refreshInfoGolem ()
	{
		float credits = 0;
		float damage = 0;
		float spd = 0;
		float hp = 0;
		string effect = string.Empty;
		Part[] parts = golem.GetComponentsInChildren<Part> ();
		foreach (Part part in parts) {
			credits += part.partValue.cost;
			damage += part.partValue.damage;
			spd += part.partValue.speed;
			hp += part.partValue.hp;
			if (part.partValue.effectName != null)
				effect += "\t[" + part.partValue.effectName + "]";
		}
		string text = "<size=20>Golem Stats</size> <size=14>\n cost: "
                  + credits.ToString ("##,##0")
                  + "\t damage: " + damage.ToString ("##,##0")
                  + "\n effects: " + effect
                  + "\t speed: " + spd.ToString ("##,##0")
                  + "\n hp: " + hp.ToString ("##,##0")
                  + " </size>";
		panelInfoGolem.GetComponentInChildren<Text> ().text = text;

	}

	/// <summary>
	/// Rebuilds the chooser for slotKey: refreshes golem stats, removes old entries and their
	/// panels, shows the worn part's stats, then adds one entry per repository part that fits the
	/// slot. If reposition is true, it also slides the chooser toward the worn part.
	/// </summary>
	public void SetSelectedSlotKey (Slot.SlotKey slotKey, bool reposition)
	{
		refreshInfoGolem ();

		selectedSlotKey = slotKey;
		GameObject partChooser = PartChooser.instance.gameObject;
		// Destroy only takes effect at the end of the frame, so childCount does not shrink during
		// the loop and every index stays valid.
		for (int j = 0; j < partChooser.transform.childCount; j++) {
			GameObject go = partChooser.transform.GetChild (j).gameObject;
			if (go.GetComponent<Part> () != null || go.GetComponent<MisteriousPartBehaviour> () != null) {
				Destroy (go);
			}
		}

		// Price panels live under the world-space canvas, not under the chooser, so they are
		// cleared separately.
		for (int j = 0; j < canvasWorldSpace.transform.childCount; j++) {
			GameObject go = canvasWorldSpace.transform.GetChild (j).gameObject;
			if (go.GetComponent<PanelInfoInPartChooserBehaviour> () != null) {
				Destroy (go);
			}
		}

	
		Part wornPart = golem.GetComponent<Golem> ().findPartBySlotKey (selectedSlotKey);
		
		// The budget counts the worn part's cost as if it were refunded, matching confirmWear:
		// with 1000 credits and a worn part costing 500, parts up to 1500 show as affordable.
		float money = GolemMaster.instance.status.credits;
		if (wornPart != null) {
			money += wornPart.partValue.cost;
			print ("current part is" + wornPart.partValue.partName);
			panelInfoPartWeared.SetActive (true);
			string text = "<size=20>Current Part</size> <size=14>\n cost: "
                          + wornPart.partValue.cost.ToString ("##,##0")
                          + "\t damage: " + wornPart.partValue.damage.ToString ("##,##0")
                          + "\n effects: " + wornPart.partValue.effectName
                          + "\t speed: " + wornPart.partValue.speed.ToString ("##,##0")
                          + "\n hp: " + wornPart.partValue.hp.ToString ("##,##0")
                          + " </size>";
			
			panelInfoPartWeared.GetComponentInChildren<Text> ().text = text;

		} else {
			panelInfoPartWeared.SetActive (false);

		}
		// The previous selection belonged to entries that were just destroyed, so its panel is
		// hidden.
		panelInfoPartSelected.SetActive (false);
		// Only prefabs that fit this slot advance the counter, so entries are packed with no gaps
		// left by other slots.
		int index = 0;
		foreach (Part prefab in PartReporitory.instance.parts) {
			if (prefab != null && prefab.slotKeys.Contains (slotKey)) {
				// A part is locked only while its minScore is above the player's score; at a score
				// of 1000, a part needing 1000 is already unlocked.
				if (prefab.partValue.minScore > GolemMaster.instance.status.score) {
					// The placeholder carries no Part component, so Update's click handling never
					// selects it.
					GameObject go = Instantiate (misteriousPartPrefab);
					go.transform.SetParent (partChooser.transform);
					go.transform.localScale = new Vector3 (.75f, .75f, .75f);
					// Entries are spaced 3 units apart along x in repository order. Locked and
					// unlocked entries share the index counter.
					go.transform.localPosition = new Vector3 (index * 3, 0, 0);
					GameObject infoPanel = Instantiate (PanelInfoInPartChooserPrefab);
					infoPanel.transform.SetParent (canvasWorldSpace.transform);
					PanelInfoInPartChooserBehaviour panelbehav = infoPanel.GetComponent<PanelInfoInPartChooserBehaviour> ();
					// The panel is linked to its chooser entry, and its text shows the score
					// needed instead of a price.
					panelbehav.relativeTo = go.gameObject;

					panelbehav.costText.text = "score " + prefab.partValue.minScore.ToString ("##,##0   ");
					panelbehav.costText.fontSize = 70;
				} else {

					Part part = Instantiate (prefab);
					part.transform.SetParent (partChooser.transform);
					part.transform.localScale = new Vector3 (.75f, .75f, .75f);
					part.transform.localPosition = new Vector3 (index * 3, 0, 0);
					part.transform.localEulerAngles = new Vector3 (0, 0, -90);
					// Update's raycast selects an entry by hitting this collider, which is set to
					// 2.5 on each axis.
					part.GetComponent<BoxCollider> ().size = Vector3.one * 2.5f;
					part.partValue = prefab.partValue;

					GameObject infoPanel = Instantiate (PanelInfoInPartChooserPrefab);
					infoPanel.transform.SetParent (canvasWorldSpace.transform);
					PanelInfoInPartChooserBehaviour panelbehav = infoPanel.GetComponent<PanelInfoInPartChooserBehaviour> ();
					panelbehav.relativeTo = part.gameObject;
					panelbehav.costText.text = part.partValue.cost.ToString ("   ##,##0   ");

				
					// Cost equal to the budget still counts as affordable; the flag decides in
					// Update whether a click selects the part or opens the no-money panel.
					if (part.partValue.cost <= money) {
						part.color = selectedColor;
						part.colorResetted = false;
						part.affordable = true;
						panelbehav.gameObject.GetComponent<Image> ().color = Color.green;	
	
					} else {
						part.color = Color.gray;
						part.colorResetted = false;
						part.affordable = false;
						panelbehav.gameObject.GetComponent<Image> ().color = Color.red;
					}
				
				}
				index++;
			}

		}
		// With an empty slot there is nothing to center on, so the coroutine is not started.
		if (wornPart != null)
			StartCoroutine (goToPart (wornPart.gameObject, reposition));
	}

	/// <summary>
	/// Starting the coroutine runs it at once up to its first yield, while the entries destroyed
	/// above still exist until the end of the frame. New entries were added as last children, so
	/// the reverse scan reaches them first. The first entry whose name, without "(Clone)", matches
	/// the worn part is enlarged to 1.5.
	/// </summary>
	IEnumerator goToPart (GameObject part, bool reposition)
	{
		print ("going to part" + part.name + " reposition is " + reposition);
		GameObject partchooser = PartChooser.instance.gameObject;
		
		GameObject thePart = null;
		for (int j = partchooser.transform.childCount - 1; j >= 0; j--) {
			thePart = partchooser.transform.GetChild (j).gameObject;
			string name = thePart. name.Replace ("(Clone)", string.Empty);
			if (part != null && part.name.Replace ("(Clone)", string.Empty) == name) {
				thePart.transform.localScale = Vector3.one * 1.5f;
				break;
			}
		}

		// When reposition is false the loop is skipped and only the enlargement happens.
		bool translated = !reposition;
		
		// Moves the chooser along world x by 33 units per second until the entry's x lies between
		// 2 and 3; at 60 frames per second a step is about 0.55 units, smaller than that window.
		while (!translated) {
			Vector3 position = thePart.transform.position;
			if (position.x > 3) {
				partchooser.transform.Translate (Vector3.left * Time.deltaTime * 33, Space.World);
			} else if (position.x < 2) {
				partchooser.transform.Translate (Vector3.right * Time.deltaTime * 33, Space.World);
			} else {
				translated = true;
			}
			yield return null;
		}

		yield return null;

	}
	/// <summary>
	/// Steps to the next golem and wraps from the last to index 0; a selection not found in the
	/// list gives IndexOf -1, which becomes 0.
	/// </summary>
	public void NextGolem ()
	{
		int indexOf = GolemMaster.instance.status.golemStatuses.IndexOf (ApplicationSession.instance.selectedGolemForEdit);
		indexOf ++;
		if (indexOf >= GolemMaster.instance.status.golemStatuses.Count) {
			indexOf = 0;
		}
		ApplicationSession.instance.selectedGolemForEdit = GolemMaster.instance.status.golemStatuses [indexOf];
		// Clearing the flag makes the next Update apply the newly selected golem.
		golemInitialized = false;
	}

	public void PrevGolem ()
	{
		// A selection not found gives -1, which becomes -2 and then wraps to the last golem, as
		// index 0 does.
		int indexOf = GolemMaster.instance.status.golemStatuses.IndexOf (ApplicationSession.instance.selectedGolemForEdit);
		indexOf --;
		if (indexOf < 0) {
			indexOf = GolemMaster.instance.status.golemStatuses.Count - 1;
		}
		ApplicationSession.instance.selectedGolemForEdit = GolemMaster.instance.status.golemStatuses [indexOf];
		golemInitialized = false;
	}

	/// <summary>
	/// Works in two phases: one-time setup while golemInitialized is false, then click handling on
	/// each later frame.
	/// </summary>
	void Update ()
	{
		if (!golemInitialized) {
			// If there is nothing to edit, the first saved golem is selected, or the method waits
			// when no statuses are loaded yet; either way it returns, and setup runs on a later
			// frame.
			if (ApplicationSession.instance.selectedGolemForEdit == null ||
			    ApplicationSession.instance.selectedGolemForEdit.partSlotPairs == null ||
			    ApplicationSession.instance.selectedGolemForEdit.partSlotPairs.Count == 0) {
				if (GolemMaster.instance == null ||
				    GolemMaster.instance.status == null ||
				    GolemMaster.instance.status.golemStatuses == null ||
				    GolemMaster.instance.status.golemStatuses.Count == 0) {
					return;
				} else {
					ApplicationSession.instance.selectedGolemForEdit = GolemMaster.instance.status.golemStatuses [0];
				}

				return;
			}
		
			// Each color button takes the session color at its position in the array that was
			// found.
			ButtonColor[] buttons = FindObjectsOfType<ButtonColor> ();
			int j = 0;
			foreach (ButtonColor button in buttons) {
				button.gameObject.GetComponent<Image> ().color = ApplicationSession.instance.colors [j];
				j++;
			}
	
			golem.GetComponent<Golem> ().SetStatus (ApplicationSession.instance.selectedGolemForEdit);
			golemInitialized = true;
			// Sets the flag before the rebuild, then builds the chooser with no slot chosen.
			SetSelectedSlotKey (Slot.SlotKey.nothing, false);
			return;
		}

		// Clicks are handled on mouse release and ignored while the chooser is being dragged; the
		// ray reaches 100 units.
		if (Input.GetMouseButtonUp (0) && !PartChooser.instance.isDragging) {
			RaycastHit hitInfo;
			Ray ray = Camera.main.ScreenPointToRay (Input.mousePosition);
			if (Physics.Raycast (ray, out hitInfo, 100)) {
				GameObject part = hitInfo.collider.gameObject;
				// A hit on a direct child of the chooser that has a Part is a part choice;
				// otherwise a hit inside a slot of this editor's golem changes the slot, and parts
				// of any other golem are ignored.
				if (part.transform.parent == PartChooser.instance.transform && part.GetComponent<Part> () != null) {
					if (part.GetComponent<Part> ().affordable) {
						panelInfoPartSelected.SetActive (true);
						selectedPartGo = part;
						Part selectedPart = part.GetComponent<Part> ();
						string text = "<size=20>Selected Part</size> <size=14>\n cost: "
                             + selectedPart.partValue.cost.ToString ("##,##0")
                             + "\t damage: " + selectedPart.partValue.damage.ToString ("##,##0")
                             + "\n effects: " + selectedPart.partValue.effectName
                             + "\t speed: " + selectedPart.partValue.speed.ToString ("##,##0")
                             + "\n hp: " + selectedPart.partValue.hp.ToString ("##,##0")
                             + " </size>";

						panelInfoPartSelected.GetComponentInChildren<Text> ().text = text;
					} else {
						panelNoMoney.SetActive (true);
					}
				} else if (part.GetComponentInParent<Slot> () != null && part.GetComponentInParent<Golem> () == golem.GetComponent<Golem> ()) {
					// Passes reposition true so the chooser slides to the worn part.
					SetSelectedSlotKey (part.GetComponentInParent<Slot> ().slotKey, true);
				}
			}
		}
	}

	/// <summary>
	/// Refunds the worn part's cost and charges the selected part's cost: 1000 credits, worn 500,
	/// new 1200 leaves 300. It then writes the new part, by prefab name and current color, into
	/// both the golem's status and the session's selected status. Finally it reapplies the status,
	/// rebuilds the chooser, saves, and refreshes the stats.
	/// </summary>
	public void confirmWear ()
	{
		

		Part golemPart = golem.GetComponent<Golem> ().findPartBySlotKey (selectedSlotKey);
		GolemMaster.instance.status.credits += golemPart.partValue.cost;
		GolemMaster.instance.status.credits -= selectedPartGo.GetComponent<Part> ().partValue.cost;
		golem.GetComponent<Golem> ().SynchStatus ();
		Golem.PartSlotPair item = new Golem.PartSlotPair (selectedSlotKey, selectedPartGo.name.Replace ("(Clone)", string.Empty), selectedColor);
		golem.GetComponent<Golem> ().status.setPart (item);
		ApplicationSession.instance.selectedGolemForEdit.setPart (item);
		golem.GetComponent<Golem> ().SetStatus (golem.GetComponent<Golem> ().status);
		SetSelectedSlotKey (selectedSlotKey, false);
		ApplicationSession.instance.Save ();
		panelInfoPartSelected.SetActive (false);
		refreshInfoGolem ();
	}

	/// <summary>
	/// After rolling the golem through the session, it rebuilds the chooser and saves, then clears
	/// the flag so the next Update reapplies the golem.
	/// </summary>
	public void Roll ()
	{
		ApplicationSession.instance.rollGolem (golem, true, 0); 
		SetSelectedSlotKey (selectedSlotKey, false);
		ApplicationSession.instance.Save ();
		panelInfoPartSelected.SetActive (false);
		refreshInfoGolem ();
		golemInitialized = false;
	}

}
