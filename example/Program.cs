/*
 * Drives the game from a text console. Start registers the scene builders, queues MainMenu and
 * steps one frame so that scene exists. Main then hands each input line to Run until a quit is
 * requested or input ends. Run splits a line into a command word and numeric arguments and
 * dispatches it: tap and drag become a run of frames with Engine.CurrentTouch set, press invokes a
 * pressable button by name, and show prints one line per visible thing. Every command reads and
 * writes the engine's static state, so each one acts on whatever scene the previous frames left.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Does Unity's part: loads the first scene, runs the frames and turns typed commands into the
/// player's touches and button presses. `show` prints the screen as text.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Start();
        string line;
        while (!Engine.QuitRequested && (line = Console.ReadLine()) != null) Run(line);
    }

    /// <summary>Registers the scenes and loads MainMenu, the game's first scene.</summary>
    public static void Start()
    {
        Scenes.Register();
        Application.LoadLevel("MainMenu");
        // LoadLevel only records the pending scene, and this Step builds it, so the first command
        // already sees MainMenu's objects.
        Engine.Step();
    }

    public static void Run(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length == 0) return;
        // There is one slot per argument. For commands outside the numeric list the parse loop's
        // condition is false on its first test, so the slots stay zero.
        float[] numbers = new float[words.Length - 1];
        string[] numeric = { "wait", "tap", "drag" };
        for (int i = 1; i < words.Length && numeric.Contains(words[0]); i++)
        {
            // One unparsable argument drops the whole line before anything runs. Parsing is
            // culture-invariant, so 1.5 is read with a dot whatever the locale.
            if (!float.TryParse(words[i], NumberStyles.Float, CultureInfo.InvariantCulture, out numbers[i - 1]))
            {
                Engine.Print("bad number: " + words[i]);
                return;
            }
        }
        switch (words[0])
        {
            case "wait" when words.Length <= 2:
                // A bare wait steps one frame. The cast truncates, so wait 2.7 steps 2 frames, and
                // zero or a negative count steps none.
                Wait(words.Length == 2 ? (int)numbers[0] : 1);
                break;
            case "tap" when words.Length == 3:
                Touch(new[] { new Vector2(numbers[0], numbers[1]) });
                break;
            // A drag needs at least two points and an odd word count so the numbers pair up. For
            // example, drag 100 200 400 200 has five words and four numbers, giving the points
            // (100,200) and (400,200).
            case "drag" when words.Length >= 5 && words.Length % 2 == 1:
                Touch(Enumerable.Range(0, numbers.Length / 2).Select(i => new Vector2(numbers[2 * i], numbers[2 * i + 1])).ToArray());
                break;
            case "press" when words.Length == 2:
                Press(words[1]);
                break;
            case "network" when words.Length == 2 && (words[1] == "on" || words[1] == "off"):
                // Application.internetReachability returns this field, so off makes later sign-in
                // attempts fail.
                Engine.Reachability = words[1] == "on" ? NetworkReachability.ReachableViaLocalAreaNetwork : NetworkReachability.NotReachable;
                break;
            case "show" when words.Length == 1:
                Show();
                break;
            default:
                // Known words with the wrong argument count also land here; for example, tap 5
                // fails its guard.
                Engine.Print("unknown command: " + line.Trim() + " (wait [N], tap X Y, drag X1 Y1 X2 Y2 ..., press NAME, network on|off, show)");
                break;
        }
    }

    static void Wait(int frames)
    {
        for (int i = 0; i < frames && !Engine.QuitRequested; i++) Engine.Step();
    }

    /// <summary>A touch that begins at the first point, moves through the others, three frames a leg, and ends at the last.</summary>
    static void Touch(Vector2[] points)
    {
        const int framesPerLeg = 3;
        // A touch spans 2 + 3 × (points − 1) frames. A tap is Began then Ended on two frames. The
        // drag above is Began, three Moved frames at x 200, 300 and 400, then Ended.
        Frame(points[0], Vector2.zero, TouchPhase.Began);
        for (int leg = 1; leg < points.Length; leg++)
        {
            for (int k = 1; k <= framesPerLeg; k++)
            {
                // Each leg is cut into three equal steps, and that step is also reported as the
                // frame's deltaPosition.
                Vector2 step = (points[leg] - points[leg - 1]) / framesPerLeg;
                Frame(points[leg - 1] + step * k, step, TouchPhase.Moved);
            }
        }
        Frame(points[points.Length - 1], Vector2.zero, TouchPhase.Ended);
        Engine.CurrentTouch = null;
    }

    static void Frame(Vector2 position, Vector2 delta, TouchPhase phase)
    {
        // Once a quit is requested no more frames run, so the rest of the touch's phases are
        // dropped.
        if (Engine.QuitRequested) return;
        // Only Moved frames carry a time delta, 0.02, matching the frame length that Time reports.
        Engine.CurrentTouch = new UnityEngine.Touch { position = position, deltaPosition = delta, deltaTime = phase == TouchPhase.Moved ? 0.02f : 0, phase = phase };
        Engine.Step();
    }

    /// <summary>A button can be pressed when its object is active and its canvas is on and takes touches.</summary>
    static bool Live(Button button)
    {
        if (!button.enabled || !button.gameObject.activeInHierarchy) return false;
        Canvas canvas = Canvas(button.transform);
        // A button outside any canvas counts as pressable. Under a canvas it also needs the canvas
        // enabled and either no GraphicRaycaster or an enabled one.
        if (canvas == null) return true;
        GraphicRaycaster raycaster = canvas.GetComponent<GraphicRaycaster>();
        return canvas.enabled && (raycaster == null || raycaster.enabled);
    }

    static Canvas Canvas(Transform t)
    {
        // The search starts at t itself and walks up, so the nearest canvas wins.
        for (; t != null; t = t.parent)
            if (t.GetComponent<Canvas>() != null) return t.GetComponent<Canvas>();
        return null;
    }

    static IEnumerable<Button> Buttons()
    {
        // Engine.Objects includes objects kept across loads, and only the first Button on each
        // object is seen.
        return Engine.Objects.Select(g => g.GetComponent<Button>()).Where(b => b != null);
    }

    static void Press(string name)
    {
        // Names repeat; menu, for example, is on both the pause panel and the tutorial's end tip.
        // The first pressable match in creation order wins, and a hidden match prints a different
        // message from no match at all.
        Button button = Buttons().FirstOrDefault(b => b.name == name && Live(b));
        if (button != null) button.onClick.Invoke();
        else if (Buttons().Any(b => b.name == name)) Engine.Print("button " + name + " is not shown now");
        else Engine.Print("no button " + name + " in " + Engine.SceneName);
    }

    static string At(Vector3 world)
    {
        Camera camera = Camera.main;
        // Without a main camera, world coordinates are printed as they are. The game's camera has
        // orthographic size 5 and sits at x 0, y 0, so one unit is 48 pixels and world (2.3, -1.5)
        // prints as (510, 168).
        Vector3 p = camera == null ? world : camera.WorldToScreenPoint(world);
        return "(" + Math.Round(p.x) + ", " + Math.Round(p.y) + ")";
    }

    /// <summary>Prints each visible thing of the scene with its screen position.</summary>
    public static void Show()
    {
        List<string> lines = new List<string> { "scene " + Engine.SceneName + ", frame " + Engine.Frame };
        foreach (GameObject go in Engine.Objects.Where(g => g.activeInHierarchy).ToList())
        {
            Canvas canvas = Canvas(go.transform);
            // Everything under a disabled canvas is left out, including the canvas object itself.
            if (canvas != null && !canvas.enabled) continue;
            string at = At(go.transform.position);
            foreach (Component c in go.GetComponents<Component>())
            {
                // Each component takes the first case whose guard holds, so a component adds at
                // most one line but an object can add several.
                switch (c)
                {
                    case Canvas _: lines.Add("canvas " + go.name); break;
                    case Text t when t.enabled && t.text != "": lines.Add("text " + go.name + " \"" + t.text + "\" at " + at); break;
                    // Images and sliders are prefixed with their parent's name because their own
                    // names, such as left, right, l and r under every timer, repeat.
                    case Image i when i.enabled: lines.Add("image " + go.transform.parent.name + "/" + go.name + (i.sprite != null ? " " + i.sprite.name : "") + " " + i.color); break;
                    case SpriteRenderer s when s.enabled: lines.Add("sprite " + go.name + " at " + at + (s.color.a < 1 ? " fading " + s.color.a.ToString("0.00") : "")); break;
                    case Slider s: lines.Add("slider " + go.transform.parent.name + "/" + go.name + " " + s.value.ToString("0.##") + "/" + s.maxValue.ToString("0.##")); break;
                    case Animator a: lines.Add((go.name + " at " + at + " " + string.Join(" ", a.parameters.Select(p => p.Key + "=" + p.Value))).Trim()); break;
                    case BoxCollider2D b when go.tag == "Touchable" && b.enabled: lines.Add("target " + go.name + " at " + at); break;
                    // Only the kenjutsu stroke is listed; the crits' slashes share SlashScript but
                    // not that parent.
                    case SlashScript s when go.transform.parent.GetComponent<KenjutsuSlashScript>() != null: lines.Add("stroke from " + At(s.StartPosition()) + " to " + At(s.EndPosition())); break;
                    case ParticleSystem p when p.enableEmission: lines.Add("particles " + go.name + " on"); break;
                    case TrailRenderer r when r.enabled && go.transform.parent != null: lines.Add("trail " + go.name + " on"); break;
                    case AudioSource a when go.name == "Music": lines.Add(a.isPlaying ? "music playing" : "music off"); break;
                    case Button b when Live(b): lines.Add("button " + go.name); break;
                }
            }
            // Moving marks the bamboos, whose child 0 is the top collider that Scenes adds first.
            if (go.tag == "Moving")
                lines.Add("bamboo top at " + At(go.transform.GetChild(0).position));
            // The four aim checkpoints are listed only while the path line is drawn.
            if (go.name.StartsWith("check") && go.transform.parent.name == "path" && MainControl.Instance.pathRenderer.enabled)
                lines.Add("aim " + go.name + " at " + at);
        }
        foreach (string line in lines) Engine.Print(line);
    }
}
