/*
 * Turns a map arrow by setting the world rotation of its RectTransform, which is cached on first
 * use.
 */
using UnityEngine;


[AddComponentMenu("MiniMap/Map arrow")]
public class MapArrow : MonoBehaviour {

    private RectTransform _arrowRect;
    public RectTransform ArrowRect
    {
        get
        {
            if (!_arrowRect)
            {
                _arrowRect = GetComponent<RectTransform>();
                if (!_arrowRect)
                {
                    Debug.LogError("RectTransform not found. MapArrow script must by attached to an Image.");
                }
            }
            return _arrowRect;
        }
    }

	/// <summary>
	/// Sets the absolute rotation rather than adding to the current one.
	/// </summary>
	public void rotate (Quaternion quat)
	{
		ArrowRect.rotation = quat;
    }
    


}
