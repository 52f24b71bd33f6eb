using UnityEngine;

[AddComponentMenu("MiniMap/Map canvas controller")]
public class MapCanvasController : MonoBehaviour
{
    public static MapCanvasController Instance;

    public MarkerGroup MarkerGroup;
    public InnerMap innerMap;
    public MapArrow mapArrow;
    /// <summary>
    /// The map is centred on this transform, and shows this far around it at its edge.
    /// </summary>
    public Transform playerTransform;
    public float radarDistance = 30;

    void Start()
    {
        Instance = this;
    }

    void Update()
    {
        mapArrow.rotate(Quaternion.Euler(0, 0, -playerTransform.eulerAngles.y));
    }

    /// <summary>
    /// Places the marker at its x/z offset from the centre, scaled to the map, and shows it only
    /// within the map's radius.
    /// </summary>
    public void checkIn(MapMarker marker)
    {
        Vector3 offset = marker.transform.position - playerTransform.position;
        Vector2 position = new Vector2(offset.x, offset.z) / radarDistance * innerMap.getMapRadius();
        marker.markerImage.rectTransform.localPosition = position;
        marker.markerImage.gameObject.SetActive(position.magnitude <= innerMap.getMapRadius());
    }
}
