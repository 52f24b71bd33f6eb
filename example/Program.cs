// The start: it does the host's part, in Unity's place. It builds the prefabs and the three scenes
// as Unity would load them, with blank placeholders for all art, then plays them from commands typed
// on standard input. The commands are listed in README.md.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Text;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Object = UnityEngine.Object;

/// <summary>
/// Builds every prefab once, registers a builder for each scene with Engine, builds the editor,
/// then turns each typed command into mouse input, button presses or stepped frames and returns the
/// text to print. Each scene builder wires fresh scene objects to the shared prefab fields, so
/// BuildPrefabs must run before any builder. The buttons table is shared state: Canvas empties it
/// at the start of every scene build, so only the current scene's buttons can be pressed. Show
/// reads the live objects back and prints screen points that click and drag accept unchanged.
/// </summary>
public static class Game
{
    // Unity runs far more frames a second; at 0.05 s the editor's chooser, sliding 33 units a second
    // into a one-unit window, overshoots it for ever.
    public const float FrameTime = 0.02f;

    /// <summary>
    /// Keyed by the short name a command uses, for example "Ok", while the GameObject itself is
    /// named "ButtonOk". Press needs the object to know whether the button is shown.
    /// </summary>
    static readonly Dictionary<string, (GameObject button, Action press)> buttons = new Dictionary<string, (GameObject, Action)>();
    /// <summary>
    /// Filled by BuildPrefabs; the scene builders only read them.
    /// </summary>
    static GameObject applicationObjects, golemPrefab, tagPrefab, misteriousPrefab, humanPrefab, computerPrefab;
    /// <summary>
    /// Six signal prefabs; the arena takes index 0 as the player's and 1 to 5 as the computer
    /// armies'.
    /// </summary>
    static List<GameObject> signals;

    /// <summary>
    /// One golem slot per entry, with its local position and scale under the golem root: ten slots,
    /// from the head at y 2 down to the legs at y -0.35.
    /// </summary>
    static readonly (Slot.SlotKey key, Vector3 at, Vector3 size)[] body =
    {
        (Slot.SlotKey.testa, new Vector3(0, 2, 0), new Vector3(.5f, .5f, .5f)),
        (Slot.SlotKey.corpo, new Vector3(0, 1.2f, 0), new Vector3(.8f, 1, .5f)),
        (Slot.SlotKey.avambraccio_destro, new Vector3(.65f, 1.4f, 0), new Vector3(.3f, .6f, .3f)),
        (Slot.SlotKey.avambraccio_sinistro, new Vector3(-.65f, 1.4f, 0), new Vector3(.3f, .6f, .3f)),
        (Slot.SlotKey.braccio_destro, new Vector3(.65f, .75f, 0), new Vector3(.3f, .6f, .3f)),
        (Slot.SlotKey.braccio_sinistro, new Vector3(-.65f, .75f, 0), new Vector3(.3f, .6f, .3f)),
        (Slot.SlotKey.coscia_destra, new Vector3(.25f, .3f, 0), new Vector3(.3f, .6f, .3f)),
        (Slot.SlotKey.coscia_sinistra, new Vector3(-.25f, .3f, 0), new Vector3(.3f, .6f, .3f)),
        (Slot.SlotKey.gamba_destra, new Vector3(.25f, -.35f, 0), new Vector3(.3f, .6f, .3f)),
        (Slot.SlotKey.gamba_sinistra, new Vector3(-.25f, -.35f, 0), new Vector3(.3f, .6f, .3f)),
    };

    /// <summary>
    /// Reads until standard input ends, when ReadLine returns null. Each output is either empty or
    /// ends in a newline, so nothing is added between commands.
    /// </summary>
    public static void Main()
    {
        Start();
        string line;
        while ((line = Console.ReadLine()) != null)
            Console.Write(Command(line));
    }

    // Builds the prefabs, registers the scenes and opens the editor.
    public static void Start()
    {
        BuildPrefabs();
        // Only names registered here can be loaded. LoadScene with any other name logs an error
        // and loads nothing.
        Engine.scenes["GolemEditor"] = BuildEditor;
        Engine.scenes["ArenaPvc"] = BuildArena;
        Engine.scenes["ArmyManager"] = BuildArmyManager;
        // Called directly rather than through LoadScene, so the editor exists before the first
        // frame; its behaviours get Start on the first Engine.Step.
        BuildEditor();
    }

    /// <summary>
    /// A type that GetComponent already finds on the object is not added a second time. SetParent
    /// with false keeps the local values, so any position set afterwards is relative to the parent.
    /// </summary>
    static GameObject Make(string name, Transform parent, params Type[] components)
    {
        var go = new GameObject(name);
        go.transform.SetParent(parent, false);
        foreach (Type t in components)
            if (go.GetComponent(t) == null)
                go.AddComponent(t);
        return go;
    }

    /// <summary>
    /// An empty label stays hidden from Show until some script sets its text.
    /// </summary>
    static Text Label(string name, Transform parent, string text = "")
    {
        Text label = Make(name, parent, typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Registering the same name again replaces the earlier entry.
    /// </summary>
    static void Button(string name, Transform parent, Action press) => buttons[name] = (Make("Button" + name, parent), press);

    static void BuildPrefabs()
    {
        var parts = new List<Part>();
        foreach (PartsInfo.PartValue value in PartsInfo.partValues)
        {
            var go = Engine.Prefab(Make(value.partName, null, typeof(Part), typeof(BoxCollider)));
            // The prefab gets a shared material, so the first read of Renderer.material on an
            // instance copies it instead of making one from nothing.
            go.GetComponent<Renderer>().sharedMaterial = new Material();
            go.GetComponent<Part>().slotKeys = value.slotKeys.ToList();
            parts.Add(go.GetComponent<Part>());
        }

        golemPrefab = Make("Golem", null, typeof(Golem), typeof(GolemMarker), typeof(Rigidbody), typeof(BoxCollider));
        // The root box is 0.4 on each side. A ray that hits a part instead still finds the golem,
        // because GPlayerHuman looks up the Golem in the hit collider's parents.
        golemPrefab.GetComponent<BoxCollider>().size = Vector3.one * .4f;
        golemPrefab.GetComponent<GolemMarker>().GreenMarker = new Sprite { name = "green" };
        golemPrefab.GetComponent<GolemMarker>().RedMarker = new Sprite { name = "red" };
        Make("Model", golemPrefab.transform, typeof(Animator));
        foreach (var (key, at, size) in body)
        {
            GameObject slot = Make(key.ToString(), golemPrefab.transform, typeof(Slot));
            slot.GetComponent<Slot>().slotKey = key;
            slot.transform.localPosition = at;
            slot.transform.localScale = size;
        }
        // Engine.Prefab marks only the children present when it is called, so it must come after
        // the slots are added. The same holds for tagPrefab and its Cost label.
        Engine.Prefab(golemPrefab);

        signals = Enumerable.Range(0, 6).Select(i => Engine.Prefab(Make("Signal" + i, null))).ToList();
        misteriousPrefab = Engine.Prefab(Make("MisteriousPart", null, typeof(MisteriousPartBehaviour)));
        // The Cost label is left out of Show's list of texts and printed on that chooser's own
        // line instead.
        tagPrefab = Make("PanelInfoInPartChooser", null, typeof(Image), typeof(PanelInfoInPartChooserBehaviour));
        tagPrefab.GetComponent<PanelInfoInPartChooserBehaviour>().costText = Label("Cost", tagPrefab.transform);
        Engine.Prefab(tagPrefab);
        humanPrefab = Engine.Prefab(Make("GPlayerHuman", null, typeof(GPlayerHuman)));
        computerPrefab = Engine.Prefab(Make("GPlayerIA", null, typeof(GPlayerIA)));

        applicationObjects = Make("ApplicationObjects", null, typeof(ApplicationSession), typeof(GolemMaster), typeof(PartReporitory));
        var session = applicationObjects.GetComponent<ApplicationSession>();
        session.golemPrefab = golemPrefab;
        session.explosionPrefab = Engine.Prefab(Make("Explosion", null));
        session.matGreen = new Material { color = Color.green };
        // Six colours, one for each editor colour button.
        session.colors = new[] { Color.blue, Color.red, Color.green, new Color(1, 1, 0), new Color(0, 1, 1), new Color(1, 0, 1) };
        applicationObjects.GetComponent<PartReporitory>().parts = parts;
        Engine.Prefab(applicationObjects);
    }

    /// <summary>
    /// Orthographic: size is half the view's height in world units, and one pixel spans size /
    /// (Screen.height / 2) units.
    /// </summary>
    static void Camera(Vector3 position, Quaternion rotation, float size)
    {
        var camera = Make("Main Camera", null, typeof(Camera)).GetComponent<Camera>();
        camera.transform.position = position;
        camera.transform.rotation = rotation;
        camera.orthographicSize = size;
    }

    /// <summary>
    /// Scene builders call this first, so presses left over from the previous scene are dropped.
    /// </summary>
    static Transform Canvas()
    {
        buttons.Clear();
        return Make("Canvas", null).transform;
    }

    /// <summary>
    /// Only the editor passes a no-money panel; the arena and the army manager leave it null.
    /// </summary>
    static void ScorePanel(Transform canvas, GameObject panelNoMoney = null)
    {
        var score = Make("PanelScore", canvas, typeof(PanelScore)).GetComponent<PanelScore>();
        score.txtScore = Label("TextScore", score.transform);
        score.txtCredits = Label("TextCredits", score.transform);
        score.panelNoMoney = panelNoMoney;
    }

    static GameObject Panel(string name, Transform canvas, string text = "")
    {
        GameObject panel = Make(name, canvas);
        Label(name + "Text", panel.transform, text);
        return panel;
    }

    /// <summary>
    /// The camera sits at z -10 and looks along +z. It frames the golem at x -1.6 on the left and
    /// the chooser at x 2.5 on the right.
    /// </summary>
    static void BuildEditor()
    {
        Transform canvas = Canvas();
        Camera(new Vector3(0, 0, -10), Quaternion.identity, 4);
        var editor = Make("GolemEditorController", null, typeof(GolemEditorController)).GetComponent<GolemEditorController>();
        editor.ApplicationObjectsPrefab = applicationObjects;
        editor.PanelInfoInPartChooserPrefab = tagPrefab;
        editor.misteriousPartPrefab = misteriousPrefab;
        editor.golem = Object.Instantiate(golemPrefab, new Vector3(-1.6f, 0, 0), Quaternion.identity);
        editor.golem.name = "Golem";
        var chooser = Make("PartChooser", null, typeof(PartChooser)).GetComponent<PartChooser>();
        chooser.transform.position = new Vector3(2.5f, -2.6f, -3);
        editor.canvasWorldSpace = Make("CanvasWorldSpace", null);
        editor.panelNoMoney = Panel("PanelNoMoney", canvas, "Not enough credits");
        Button("NoMoneyOk", editor.panelNoMoney.transform, () => editor.panelNoMoney.SetActive(false));
        editor.panelInfoPartSelected = Panel("PanelInfoPartSelected", canvas);
        Button("Wear", editor.panelInfoPartSelected.transform, editor.confirmWear);
        editor.panelInfoPartWeared = Panel("PanelInfoPartWeared", canvas);
        editor.panelInfoGolem = Panel("PanelInfoGolem", canvas);
        // Each Color button is a child of its ButtonColor. Pressing it sends whatever colour the
        // editor painted on that Image to setSelectedColor.
        for (int i = 0; i < 6; i++)
        {
            var color = Make("ButtonColor" + i, canvas, typeof(Image), typeof(ButtonColor)).GetComponent<ButtonColor>();
            Button("Color" + i, color.transform, color.click);
        }
        ScorePanel(canvas, editor.panelNoMoney);
        Button("Reset", Make("PanelCheats", canvas, typeof(PanelCheatsBehaviour)).transform, () => GolemMaster.instance.Reset());
        Button("Next", canvas, editor.NextGolem);
        Button("Prev", canvas, editor.PrevGolem);
        Button("Roll", canvas, editor.Roll);
        Button("Left", canvas, chooser.moveLeft);
        Button("Right", canvas, chooser.moveRight);
        Button("Stop", canvas, chooser.stop);
    }

    /// <summary>
    /// The box is 1 unit high and centred at y -0.5, so its top lies at y 0. A click from an
    /// overhead camera lands there unless a golem's box is nearer along the ray.
    /// </summary>
    static void Floor()
    {
        GameObject floor = Make("Floor", null, typeof(PvcPlatformController), typeof(BoxCollider));
        floor.GetComponent<BoxCollider>().size = new Vector3(100, 1, 100);
        floor.transform.position = new Vector3(0, -.5f, 0);
    }

    static void BuildArena()
    {
        Transform canvas = Canvas();
        // Euler(90, 0, 0) turns the camera's forward to straight down from height 40. Size 25
        // shows 50 units from top to bottom.
        Camera(new Vector3(0, 40, 0), Quaternion.Euler(90, 0, 0), 25);
        Transform target = Make("CameraTarget", null, typeof(CameraTarget)).transform;
        Floor();
        var arena = Make("ArenaPvcController", null, typeof(ArenaPvcController)).GetComponent<ArenaPvcController>();
        arena.PanelLevel = Make("PanelLevel", canvas);
        // Starts hidden. Because the same panel is the level's initDialog, pressing Ok closes the
        // dialog, and the arena timer starts running after that.
        arena.PanelLevel.SetActive(false);
        arena.TextLevel = Label("TextLevel", arena.PanelLevel.transform).gameObject;
        Button("Ok", arena.PanelLevel.transform, () => arena.PanelLevel.SetActive(false));
        arena.panelLoading = Panel("PanelLoading", canvas, "Loading...");
        arena.panelLoading.AddComponent<PanelLoading>();
        arena.signals = signals;
        arena.timerText = Label("TimerText", canvas).gameObject.AddComponent<TimerText>();
        Button("EnemyFinder", canvas, () => arena.enemyFinder = !arena.enemyFinder);
        var level = Make("PvcLevelKillThemAll", null, typeof(PvcLevelKillThemAll)).GetComponent<PvcLevelKillThemAll>();
        level.GPlayerPrefab = humanPrefab;
        level.GPlayerIAPrefab = computerPrefab;
        level.initDialog = arena.PanelLevel;

        var map = Make("MiniMap", canvas, typeof(MapCanvasController)).GetComponent<MapCanvasController>();
        map.innerMap = Make("InnerMap", map.transform, typeof(InnerMap)).GetComponent<InnerMap>();
        map.innerMap.InnerMapRect.sizeDelta = new Vector2(200, 200);
        map.MarkerGroup = Make("MarkerGroup", map.innerMap.transform, typeof(MarkerGroup)).GetComponent<MarkerGroup>();
        map.mapArrow = Make("MapArrow", map.innerMap.transform, typeof(Image), typeof(MapArrow)).GetComponent<MapArrow>();
        // The minimap centres on CameraTarget and turns its arrow by that transform's y angle.
        map.playerTransform = target;
        ScorePanel(canvas);
    }

    static void BuildArmyManager()
    {
        Transform canvas = Canvas();
        // Size 12 covers the army manager's rows of five golems, which stand from x -6 to 6.
        Camera(new Vector3(0, 40, 0), Quaternion.Euler(90, 0, 0), 12);
        Floor();
        Make("ArmyManager", null, typeof(ArmyManager));
        ScorePanel(canvas);
    }

    /// <summary>
    /// Each frame advances Time by FrameTime, so "frames 50" is one simulated second.
    /// </summary>
    public static void Frames(int count)
    {
        for (int i = 0; i < count; i++)
            Engine.Step(FrameTime);
    }

    /// <summary>
    /// Parsed with the invariant culture, so "1.5" reads the same under any locale. z is 0 because
    /// this is a screen point.
    /// </summary>
    static Vector3 Point(string x, string y) => new Vector3(float.Parse(x, CultureInfo.InvariantCulture), float.Parse(y, CultureInfo.InvariantCulture), 0);

    // One command; what it prints.
    public static string Command(string line)
    {
        // Repeated spaces give no empty words, so "click  10 20" still has three words.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        try
        {
            switch (w.Length == 0 ? "" : w[0])
            {
                case "": return "";
                case "frames": Frames(int.Parse(w[1])); return "";
                // With zero moves, a click is two frames: the press frame, where
                // GetMouseButtonDown is true, and the release frame.
                case "click": return Drag(Point(w[1], w[2]), Point(w[1], w[2]), 0);
                case "drag": return Drag(Point(w[1], w[2]), Point(w[3], w[4]), 5);
                case "button": return Press(w[1]);
                case "speed":
                    if (ArenaPvcController.instance == null)
                        return "no arena is open\n";
                    ArenaPvcController.instance.speedMultiplier = float.Parse(w[1], CultureInfo.InvariantCulture);
                    return "";
                // LoadScene only marks the scene as pending. The single frame run here destroys
                // every object not kept by DontDestroyOnLoad and then runs the builder. The new
                // behaviours get Start on the next step.
                case "scene": SceneManager.LoadScene(w[1]); Frames(1); return "";
                case "show": return Show();
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            return "cannot do: " + line + "\n";
        }
        // Reached for any first word that matches no case above.
        return "unknown command: " + line + "\n";
    }

    // The button held at from, moved to to in that many frames, then released.
    static string Drag(Vector3 from, Vector3 to, int moves)
    {
        // Seven frames for a drag with five moves. For example, "drag 0 0 100 50" holds the button
        // at (0,0), then at (20,10) and so on up to (100,50), and releases there.
        Engine.SetMouse(from, true);
        Engine.Step(FrameTime);
        for (int i = 1; i <= moves; i++)
        {
            // Linear steps of i/moves of the way. When moves is 0 the loop is skipped, so there is
            // no division by zero.
            Engine.SetMouse(from + (to - from) * i / moves, true);
            Engine.Step(FrameTime);
        }
        Engine.SetMouse(to, false);
        Engine.Step(FrameTime);
        return "";
    }

    static string Press(string name)
    {
        if (!buttons.TryGetValue(name, out var button))
            return "unknown button: " + name + "\n";
        // activeInHierarchy is false under a hidden parent, so Ok reports "not shown" while
        // PanelLevel is hidden.
        if (!button.button.activeInHierarchy)
            return "button " + name + " is not shown\n";
        button.press();
        return "";
    }

    // What the screen shows, as text, with the screen point to click each thing.
    public static string Show()
    {
        var o = new StringBuilder();
        // WorldToScreenPoint is the inverse of ScreenPointToRay on the same camera, so the printed
        // pair can be passed back to click.
        string At(Transform t)
        {
            Vector3 p = UnityEngine.Camera.main.WorldToScreenPoint(t.position);
            return string.Format(CultureInfo.InvariantCulture, " at {0:0.0} {1:0.0}", p.x, p.y);
        }
        foreach (Text text in Object.FindObjectsOfType<Text>().Where(t => t.text != "" && t.name != "Cost"))
            o.AppendLine(text.name + ": " + text.text.Replace("\n", " | "));
        foreach (var tag in Object.FindObjectsOfType<PanelInfoInPartChooserBehaviour>())
        {
            Part part = tag.relativeTo.GetComponent<Part>();
            Color c = tag.GetComponent<Image>().color;
            // A tag whose object has no Part prints as locked. The tag counts as green when its
            // green channel exceeds its red.
            o.Append(part == null ? "chooser locked" : "chooser " + part.name.Replace("(Clone)", "") + " " + part.color + (c.g > c.r ? ", tag green" : ", tag red"));
            o.AppendLine(" '" + tag.costText.text.Trim() + "'" + At(tag.relativeTo.transform));
        }
        // Shown only once the editor golem has a status. A slot with no part prints an empty name,
        // because of the ?. lookup.
        if (GolemEditorController.instance != null && GolemEditorController.instance.golem.GetComponent<Golem>().status != null)
        {
            o.AppendLine("selected slot: " + GolemEditorController.instance.selectedSlotKey);
            foreach (Slot slot in GolemEditorController.instance.golem.GetComponentsInChildren<Slot>())
                o.AppendLine("slot " + slot.slotKey + " " + slot.GetComponentInChildren<Part>()?.name.Replace("(Clone)", "") + At(slot.transform));
        }
        if (ArenaPvcController.instance != null || ArmyManager.instance != null)
        {
            Golem[] golems = Object.FindObjectsOfType<Golem>();
            for (int i = 0; i < golems.Length; i++)
            {
                Golem g = golems[i];
                LineRenderer line = g.GetComponent<LineRenderer>();
                // A golem with no player gets no label. Outside the arena, currentPlayer resolves
                // to null through ?., and hp is printed only in the arena.
                o.Append("golem " + i + (g.gPlayer == null ? "" : g.gPlayer == ArenaPvcController.instance?.currentPlayer ? " yours" : " enemy"));
                o.Append(ArenaPvcController.instance == null ? "" : " hp " + g.runtimeHp.ToString("0") + (g.isSelectet ? " selected" : ""));
                o.AppendLine((line != null && line.enabled ? " line to " + line.positions[1] : "") + At(g.transform));
            }
            // Only the markers whose image is currently shown, with their position inside the
            // minimap.
            foreach (GolemMarker m in Object.FindObjectsOfType<GolemMarker>().Where(m => m.markerImage != null && m.markerImage.gameObject.activeSelf))
                o.AppendLine("marker " + m.markerSprite.name + " " + (Vector2)m.markerImage.rectTransform.localPosition);
        }
        if (GolemMaster.instance != null && GolemMaster.instance.status != null)
            o.AppendLine("credits " + GolemMaster.instance.status.credits + ", score " + GolemMaster.instance.status.score + ", level " + GolemMaster.instance.status.pvcLevel);
        return o.ToString();
    }
}
