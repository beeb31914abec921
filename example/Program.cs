// The start: does the host's part. It builds the scene named on the command line and plays it on
// the commands read from standard input, one a line.
using System;
using System.Globalization;
using System.Text;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    public static int Main(string[] args)
    {
        // The length test runs first, so args[0] is never read when it is missing; an unknown
        // scene name also exits with 1.
        if (args.Length != 1 || !Start(args[0]))
        {
            Console.Error.WriteLine("usage: dotnet run --project example -- city|gems|endlevel < commands.txt");
            return 1;
        }
        string line;
        while ((line = Console.ReadLine()) != null) Run(line);
        return 0;
    }

    public static bool Start(string scene)
    {
        // Numbers in commands then parse with a dot, and show prints them with a dot, on any
        // machine.
        CultureInfo.CurrentCulture = CultureInfo.InvariantCulture;
        Scenes.Register();
        Engine.Reset();
        // Register has to run before this test, as the scene table is empty until then.
        if (!Engine.s_Scenes.ContainsKey(scene)) return false;
        Engine.LoadScene(scene);
        return true;
    }

    public static void Run(string line)
    {
        string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0 || words[0].StartsWith("#")) return;
        try
        {
            switch (words[0])
            {
                case "wait":
                    // Seconds become frames at 50 a second, rounded: wait 0.5 runs 25 frames, and
                    // wait 0.005 gives 0.25, which rounds to 0, so no frame runs.
                    for (int frames = (int)Math.Round(float.Parse(words[1]) * 50); frames > 0; frames--) Engine.Frame();
                    break;
                case "down":
                case "up":
                    Input.Set(words[1], words[0] == "down");
                    break;
                case "press":
                    // The count defaults to 1, and each press is a down frame then an up frame, so
                    // press Space 3 runs 6 frames.
                    for (int n = words.Length > 2 ? int.Parse(words[2]) : 1; n > 0; n--)
                    {
                        Input.Set(words[1], true);
                        Engine.Frame();
                        Input.Set(words[1], false);
                        Engine.Frame();
                    }
                    break;
                case "axis":
                    Input.SetAxis(words[1], float.Parse(words[2]));
                    break;
                case "mouse":
                    Point(words);
                    break;
                case "click":
                    Click(words);
                    break;
                case "send":
                    var receiver = Find(words[1]);
                    // The words after the method name are joined with single spaces into one
                    // string argument; with no such words the argument is null.
                    if (receiver) receiver.SendMessage(words[2], words.Length > 3 ? string.Join(" ", words, 3, words.Length - 3) : null);
                    break;
                case "show":
                    Show();
                    break;
                default:
                    Console.WriteLine("unknown command: " + line);
                    break;
            }
        }
        catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException)
        {
            Console.WriteLine("bad command: " + line);
        }
    }

    // Moves the pointer to a pixel or onto an active object; returns the object under it.
    static GameObject Point(string[] words)
    {
        Camera camera = Camera.main;
        // Two numbers put the pointer on that pixel and return what a ray from the main camera
        // hits, or null with no camera or no hit; one word names an object instead.
        if (words.Length > 2)
        {
            Input.mousePosition = new Vector3(float.Parse(words[1]), float.Parse(words[2]), 0);
            RaycastHit hit;
            return camera && Physics.Raycast(camera.ScreenPointToRay(Input.mousePosition), out hit) ? hit.transform.gameObject : null;
        }
        GameObject go = Find(words[1]);
        if (go && camera)
        {
            var box = go.GetComponent<BoxCollider>();
            // Aims at the box collider's world centre when there is one, else at the object's
            // position; a missing object or camera leaves the pointer where it was.
            Input.mousePosition = camera.WorldToScreenPoint(box ? box.Center : go.transform.position);
        }
        return go;
    }

    // Mouse0 down for a frame and up for a frame; the clicked object's click handlers are called.
    static void Click(string[] words)
    {
        GameObject target = Point(words);
        // A named object that is not found cancels the click with no frames run, while a pixel
        // click that hits nothing still presses and releases Mouse0.
        if (words.Length == 2 && !target) return;
        Input.Set("Mouse0", true);
        Engine.Frame();
        // Handlers run between the down frame and the release, each given a new PointerEventData.
        if (target)
            foreach (var c in target.m_Components.ToArray())
                if (c is IPointerClickHandler) Engine.Call(c, "OnPointerClick", new PointerEventData());
        Input.Set("Mouse0", false);
        Engine.Frame();
    }

    static GameObject Find(string name)
    {
        GameObject go = GameObject.Find(name);
        if (!go) Console.WriteLine("no active object: " + name);
        return go;
    }

    static void Show()
    {
        // Inactive objects, and objects with none of the components below, print nothing.
        foreach (var go in Engine.s_Objects.ToArray())
        {
            if (!go.activeInHierarchy) continue;
            var shown = new StringBuilder();
            foreach (var c in go.m_Components)
            {
                if (c is Text text) shown.Append(" text=\"" + Escape(text.text) + "\"");
                if (c is TextMesh mesh) shown.Append(" text=\"" + Escape(mesh.text) + "\" color=" + mesh.color);
                if (c is Slider slider) shown.Append(" value=" + slider.value.ToString("F2"));
                if (c is Image image) shown.Append(" image=" + (image.enabled ? "on" : "off") + " sprite=" + Name(image.sprite));
                if (c is SpriteRenderer sprite) shown.Append(" color=" + sprite.color);
                if (c is MeshRenderer renderer && renderer.material)
                    shown.Append(" material=" + renderer.material.name + " color=" + renderer.material.m_Color + " texture=" + Name(renderer.material.mainTexture));
                if (c is ParticleSystem particles) shown.Append(" particles=" + (particles.isPlaying ? "playing" : "stopped"));
                if (c is Rigidbody body) shown.Append(" velocity=" + body.velocity);
                if (c is Animator animator)
                {
                    shown.Append(" animator=" + (animator.m_State ?? "none") + (animator.enabled ? "" : " (disabled)"));
                    foreach (var parameter in animator.m_Parameters)
                        shown.Append(" " + parameter.Key + "=" + (parameter.Value is float f ? f.ToString("F2") : parameter.Value));
                }
            }
            if (shown.Length > 0) Console.WriteLine(go.name + " " + go.transform.position + shown);
        }
        // These are the labels from the last frame's OnGUI, since Engine clears the list just
        // before it broadcasts OnGUI.
        foreach (var label in Engine.s_Labels) Console.WriteLine("label: " + label);
        foreach (var pref in PlayerPrefs.s_Values) Console.WriteLine("pref " + pref.Key + "=" + pref.Value);
    }

    /// <summary>
    /// Keeps a multi-line text on one output line: Score, a newline and 0 print as Score:\n0, and
    /// null prints as empty.
    /// </summary>
    static string Escape(string text) { return text == null ? "" : text.Replace("\n", "\\n"); }

    static string Name(UnityEngine.Object obj) { return obj ? obj.name : "none"; }
}
