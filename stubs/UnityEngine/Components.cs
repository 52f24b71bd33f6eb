// A stand-in for the Unity engine written for this project, not Unity's code: the components, UI,
// physics and input that the game's scripts use, with only the members they, the example and the
// tests call. Nothing is rendered and there is no physics engine: Physics.Raycast alone is served.
using UnityEngine.Rendering;

namespace UnityEngine
{
    public class Material : Object
    {
        public Color color = Color.white;
        public Material() { }
        public Material(Material source) { color = source.color; name = source.name; }
    }

    public class Sprite : Object { }

    public class Collider : Component { }

    public class BoxCollider : Collider
    {
        public Vector3 size = Vector3.one;
    }

    public class MeshCollider : Collider { }

    public class Rigidbody : Component
    {
        public bool useGravity = true;
    }

    public class Renderer : Component
    {
        public bool enabled = true;
        public bool receiveShadows = true;
        public ShadowCastingMode shadowCastingMode = ShadowCastingMode.On;
        public Material sharedMaterial;
        [System.NonSerialized] Material ownMaterial;

        // This renderer's own copy, made on first use, so no two renderers share a colour.
        public Material material
        {
            get => ownMaterial ??= sharedMaterial = sharedMaterial == null ? new Material() : new Material(sharedMaterial);
            set => ownMaterial = sharedMaterial = value;
        }
    }

    public class MeshRenderer : Renderer { }

    public class LineRenderer : Renderer
    {
        public Vector3[] positions = new Vector3[0];
        public float startWidth, endWidth;
        public Color startColor = Color.white, endColor = Color.white;
        public void SetPositions(Vector3[] points) => positions = (Vector3[])points.Clone();
        public void SetWidth(float start, float end) { startWidth = start; endWidth = end; }
        public void SetColors(Color start, Color end) { startColor = start; endColor = end; }
    }

    public class Animator : Behaviour
    {
        public string state;
        public void CrossFade(string stateName, float transitionDuration) => state = stateName;
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5;

        public static Camera main => FindObjectOfType<Camera>();

        // An orthographic camera: a ray along the camera's forward from the point under the pixel.
        public Ray ScreenPointToRay(Vector3 pixel)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 origin = transform.position
                + transform.rotation * new Vector3((pixel.x - Screen.width / 2f) * unit, (pixel.y - Screen.height / 2f) * unit, 0);
            return new Ray(origin, transform.rotation * Vector3.forward);
        }

        public Vector3 WorldToScreenPoint(Vector3 point)
        {
            float unit = orthographicSize / (Screen.height / 2f);
            Vector3 local = Quaternion.Inverse(transform.rotation) * (point - transform.position);
            return new Vector3(local.x / unit + Screen.width / 2f, local.y / unit + Screen.height / 2f, local.z);
        }
    }

    public static class Physics
    {
        public static bool Raycast(Vector3 origin, Vector3 direction, float maxDistance) =>
            Raycast(new Ray(origin, direction), out _, maxDistance);

        // The nearest hit among the active colliders, each taken as a box in world space with its
        // rotation left out. As in Unity, a collider that holds the ray's origin is not hit.
        public static bool Raycast(Ray ray, out RaycastHit hit, float maxDistance = Mathf.Infinity)
        {
            hit = new RaycastHit { distance = maxDistance };
            bool found = false;
            foreach (Collider c in Object.FindObjectsOfType<Collider>())
            {
                c.transform.World(out Vector3 center, out _, out Vector3 scale);
                Vector3 size = c is BoxCollider box ? box.size : Vector3.one;
                Vector3 half = new Vector3(System.Math.Abs(size.x * scale.x), System.Math.Abs(size.y * scale.y), System.Math.Abs(size.z * scale.z)) / 2;
                Vector3 min = center - half, max = center + half;
                float near = 0, far = float.PositiveInfinity;
                bool inside = true;
                for (int axis = 0; axis < 3; axis++)
                {
                    float o = Axis(ray.origin, axis), d = Axis(ray.direction, axis), lo = Axis(min, axis), hi = Axis(max, axis);
                    inside &= o >= lo && o <= hi;
                    if (System.Math.Abs(d) < 1e-9f)
                    {
                        if (o < lo || o > hi)
                            far = -1;
                        continue;
                    }
                    float t1 = (lo - o) / d, t2 = (hi - o) / d;
                    near = System.Math.Max(near, System.Math.Min(t1, t2));
                    far = System.Math.Min(far, System.Math.Max(t1, t2));
                }
                if (!inside && near <= far && near <= hit.distance)
                {
                    hit = new RaycastHit { point = ray.GetPoint(near), collider = c, distance = near };
                    found = true;
                }
            }
            return found;
        }

        static float Axis(Vector3 v, int axis) => axis == 0 ? v.x : axis == 1 ? v.y : v.z;
    }

    // The host sets the mouse through Engine.SetMouse before a frame.
    public static class Input
    {
        internal static bool held, down, up;
        public static Vector3 mousePosition { get; internal set; }
        public static bool GetMouseButtonDown(int button) => button == 0 && down;
        public static bool GetMouseButton(int button) => button == 0 && held;
        public static bool GetMouseButtonUp(int button) => button == 0 && up;
    }
}

namespace UnityEngine.UI
{
    public class Graphic : Behaviour
    {
        public Color color = Color.white;
        public RectTransform rectTransform => (RectTransform)transform;
    }

    public class Image : Graphic
    {
        public Sprite sprite;
    }

    public class Text : Graphic
    {
        public string text = "";
        public int fontSize = 14;
    }
}
