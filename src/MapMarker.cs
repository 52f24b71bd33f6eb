using UnityEngine;
using UnityEngine.UI;

[AddComponentMenu("MiniMap/Map marker")]
public class MapMarker : MonoBehaviour
{
    public Sprite markerSprite;
    public float markerSize = 6;
    public Image markerImage;

    /// <summary>
    /// The marker's image goes with its object.
    /// </summary>
    void OnDestroy()
    {
        if (markerImage)
        {
            Destroy(markerImage.gameObject);
        }
    }
}
