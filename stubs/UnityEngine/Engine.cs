// A stand-in for the Unity engine written for this project, not Unity's code. Engine is the host's
// part, with no Unity counterpart: the example and the tests drive frames with Engine.Step. Beside it
// SceneManager, JsonUtility and PlayerPrefs, with only the members that the game's scripts call.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace UnityEngine
{
    public static class Engine
    {
        internal static readonly List<GameObject> objects = new List<GameObject>();
        internal static readonly List<Component> components = new List<Component>();
        internal static readonly List<Coroutine> coroutines = new List<Coroutine>();
        internal static readonly List<Object> pendingDestroys = new List<Object>();
        internal static string pendingScene;
        internal static int frame;
        static bool endOfFramePhase;
        static readonly Dictionary<(Type, string), MethodInfo> messages = new Dictionary<(Type, string), MethodInfo>();
        static Vector3 mousePosition;
        static bool mouseHeld;

        // The builders of the scenes that SceneManager.LoadScene can load, by name.
        public static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();

        // The mouse for the next frames: that frame's button down and up follow from the change.
        public static void SetMouse(Vector3 position, bool held)
        {
            mousePosition = position;
            mouseHeld = held;
        }

        // Outside every scene: no messages, not found, not hit, kept by scene loads.
        public static GameObject Prefab(GameObject go)
        {
            go.prefab = true;
            foreach (Transform child in go.transform.children)
                Prefab(child.gameObject);
            return go;
        }

        // Empties the world: every object, prefabs and scene builders included.
        public static void Reset()
        {
            foreach (Object o in objects.Concat<Object>(components))
                o.destroyed = true;
            objects.Clear();
            components.Clear();
            coroutines.Clear();
            pendingDestroys.Clear();
            scenes.Clear();
            pendingScene = null;
            frame = 0;
            Time.time = Time.deltaTime = 0;
            SetMouse(Vector3.zero, false);
            Input.held = Input.down = Input.up = false;
            Application.isEditor = true;
        }

        // One frame: Start for every new behaviour, Update, coroutines, LateUpdate, the coroutines
        // waiting for the end of the frame, then the pending destroys and scene load.
        public static void Step(float deltaTime)
        {
            frame++;
            Time.deltaTime = deltaTime;
            Time.time += deltaTime;
            Input.mousePosition = mousePosition;
            Input.down = mouseHeld && !Input.held;
            Input.up = !mouseHeld && Input.held;
            Input.held = mouseHeld;
            List<MonoBehaviour> fresh;
            while ((fresh = Behaviours(false)).Count > 0)
                foreach (MonoBehaviour b in fresh.Where(b => Runs(b) && !b.started))
                {
                    b.started = true;
                    Send(b, "Start");
                }
            foreach (MonoBehaviour b in Behaviours(true).Where(Runs))
                Send(b, "Update");
            Resume(false);
            foreach (MonoBehaviour b in Behaviours(true).Where(Runs))
                Send(b, "LateUpdate");
            Resume(true);
            string scene = pendingScene;
            pendingScene = null;
            if (scene != null)
                foreach (GameObject go in objects.Where(g => g.live && !g.keptOnLoad && g.transform.parent == null).ToList())
                    DestroyNow(go);
            while (pendingDestroys.Count > 0)
            {
                Object o = pendingDestroys[0];
                pendingDestroys.RemoveAt(0);
                DestroyNow(o);
            }
            objects.RemoveAll(o => o.destroyed);
            components.RemoveAll(c => c.destroyed);
            if (scene != null)
                scenes[scene]();
        }

        // The coroutines due now; those of an inactive or destroyed object end.
        static void Resume(bool endOfFrame)
        {
            endOfFramePhase = endOfFrame;
            foreach (Coroutine c in coroutines.ToList())
                if (c.stopped || c.owner.destroyed || !c.owner.gameObject.live || !c.owner.gameObject.activeInHierarchy)
                    coroutines.Remove(c);
                else if (c.atEndOfFrame == endOfFrame && frame >= c.resumeFrame && Time.time >= c.resumeTime && !Advance(c))
                    coroutines.Remove(c);
            endOfFramePhase = false;
        }

        static List<MonoBehaviour> Behaviours(bool started) =>
            components.OfType<MonoBehaviour>().Where(b => b.started == started && Runs(b)).ToList();

        static bool Runs(MonoBehaviour b) => b.enabled && !b.destroyed && b.gameObject.live && b.gameObject.activeInHierarchy;

        // Start, Update, LateUpdate and OnDestroy, found by name, private ones and base classes' too.
        static void Send(MonoBehaviour b, string message)
        {
            if (!messages.TryGetValue((b.GetType(), message), out MethodInfo method))
            {
                for (Type t = b.GetType(); method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                    method = t.GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, Type.EmptyTypes);
                messages[(b.GetType(), message)] = method;
            }
            try
            {
                method?.Invoke(b, null);
            }
            catch (TargetInvocationException e)
            {
                Console.Error.WriteLine(e.InnerException);
            }
        }

        // Runs a coroutine to its next yield; false once it has ended.
        internal static bool Advance(Coroutine c)
        {
            try
            {
                if (!c.routine.MoveNext() || c.stopped)
                    return false;
            }
            catch (Exception e)
            {
                Console.Error.WriteLine(e);
                return false;
            }
            // WaitForEndOfFrame resumes at the end of this frame, as in Unity; null and
            // WaitForSeconds from the next frame on.
            c.atEndOfFrame = c.routine.Current is WaitForEndOfFrame;
            c.resumeFrame = c.atEndOfFrame && !endOfFramePhase ? frame : frame + 1;
            c.resumeTime = c.routine.Current is WaitForSeconds wait ? Time.time + wait.seconds : 0;
            return true;
        }

        internal static void DestroyNow(Object o)
        {
            if (!o)
                return;
            if (o is Component component)
            {
                component.destroyed = true;
                component.gameObject.components.Remove(component);
                return;
            }
            var go = (GameObject)o;
            Transform t = go.transform;
            foreach (Transform child in t.children.ToList())
                DestroyNow(child.gameObject);
            if (!go.prefab)
                foreach (MonoBehaviour b in go.components.OfType<MonoBehaviour>().ToList())
                    Send(b, "OnDestroy");
            t.SetParent(null, false);
            foreach (Component c in go.components)
                c.destroyed = true;
            go.destroyed = true;
        }
    }
}

namespace UnityEngine.SceneManagement
{
    public static class SceneManager
    {
        // At the end of the frame: every object that DontDestroyOnLoad did not keep goes, then the
        // scene's builder runs.
        public static void LoadScene(string sceneName)
        {
            if (Engine.scenes.ContainsKey(sceneName))
                Engine.pendingScene = sceneName;
            else
                Debug.LogError("Scene '" + sceneName + "' couldn't be loaded.");
        }
    }
}

namespace UnityEngine
{
    public static class JsonUtility
    {
        static readonly JsonSerializerOptions options = new JsonSerializerOptions { IncludeFields = true };
        public static string ToJson(object obj) => JsonSerializer.Serialize(obj, obj.GetType(), options);
        public static T FromJson<T>(string json) => JsonSerializer.Deserialize<T>(json, options);
    }

    // Kept in one file under Application.persistentDataPath, so progress outlives the program.
    public static class PlayerPrefs
    {
        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");

        static Dictionary<string, string> Read() => File.Exists(FilePath)
            ? JsonSerializer.Deserialize<Dictionary<string, string>>(File.ReadAllText(FilePath))
            : new Dictionary<string, string>();

        static void Write(Dictionary<string, string> prefs)
        {
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllText(FilePath, JsonSerializer.Serialize(prefs));
        }

        public static string GetString(string key, string defaultValue = "") =>
            Read().TryGetValue(key, out string value) ? value : defaultValue;

        public static void SetString(string key, string value)
        {
            var prefs = Read();
            prefs[key] = value;
            Write(prefs);
        }

        public static void DeleteKey(string key)
        {
            var prefs = Read();
            prefs.Remove(key);
            Write(prefs);
        }
    }
}
