/*
 * Puts a minimap marker on an arena golem once the arena controller has finished its setup. The
 * first time the golem has a player, the sprite is green for the current player and red for anyone
 * else, and an inactive Image is made under the map's marker group. On every later frame the
 * marker checks in with the map.
 */
using UnityEngine;
using UnityEngine.UI;

public class GolemMarker : MapMarker

{
	public Sprite GreenMarker;
	public Sprite RedMarker;

	public bool assigned;
	void Start ()
	{



	}
	// Update is called once per frame
	void Update ()
	{

		if (ArenaPvcController.instance == null)
			return;

		if (ArenaPvcController.instance.initComplete == false)
			return;

		Golem golem = this.gameObject.GetComponent<Golem> ();
		// assigned is set before the canvas check, so this creation block runs only once.
		if (!assigned && golem.gPlayer != null) {
			if (golem.gPlayer != ArenaPvcController.instance.currentPlayer ) {
				markerSprite = RedMarker;
			} else {
				markerSprite = GreenMarker;
			}

			assigned = true;
			if (!markerSprite) {
				Debug.LogError (" Please, specify the marker sprite.");
			}
	        
			GameObject marker = new GameObject ("Marker");
	        
			marker.AddComponent <Image> ();

			MapCanvasController mapCanvas = MapCanvasController.Instance;
			// Without a map canvas, the marker just made is destroyed.
			if (!mapCanvas) {
				Destroy (marker);
				return;
			}
			marker.transform.SetParent (mapCanvas.MarkerGroup.MarkerGroupRect);
			markerImage = marker.GetComponent <Image> ();
			markerImage.sprite = markerSprite;
			
			markerImage.rectTransform.localPosition = Vector3.zero;
			markerImage.rectTransform.localScale = Vector3.one;
			markerImage.rectTransform.sizeDelta = new Vector2 (markerSize, markerSize);
			markerImage.gameObject.SetActive (false);

		}

		MapCanvasController map = MapCanvasController.Instance;
		if (!map)
			return;
		
		map.checkIn (this);
		// Reset every frame so the icon stays upright whatever its parent's rotation.
		markerImage.rectTransform.rotation = Quaternion.identity;
	}
}
