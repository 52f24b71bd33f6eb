using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// An editor colour button. GolemEditorController paints its Image with one of the session colours.
/// </summary>
public class ButtonColor : MonoBehaviour {

	public void click () {
		GolemEditorController.instance.setSelectedColor (this.GetComponent<Image> ().color);
	}
}
