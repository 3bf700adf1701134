/*
 * The start: plays the engine's part for the slideshow. Builds the scene in code with every public
 * field of StartupScript and CameraControlScript wired, runs the first frame, then reads typed
 * commands from standard input, one a line, and after each prints what the screen shows:
 *   a CameraControlScript method name   clicks that button
 *   wait N                              runs N seconds of frames
 *   track STATUS                        the camera reports a tracking status (NO_POSE, DETECTED,
 *                                       TRACKED, EXTENDED_TRACKED)
 * At the end of input the scene is destroyed.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Vuforia;

/// <summary>
/// Holds one built scene: the image target with its tracking components, the model and screen
/// hierarchy beneath it, and a controller carrying both scripts. The scripts' public fields point
/// at the same objects and Text components, so a change made through one script shows through the
/// other.
/// </summary>
public class Scene
{
    public readonly GameObject target;
    public readonly GameObject controller;
    public readonly TrackableBehaviour trackable;
    public readonly DefaultTrackableEventHandler handler;
    public readonly StartupScript slideshow;
    public readonly CameraControlScript buttons;

    /// <summary>
    /// Builds the scene on a clean engine; the first frame is the caller's.
    /// </summary>
    public Scene()
    {
        // This must come first. Every MonoBehaviour created below is queued by Engine.Add for
        // Start on the next frame, and a Reset after that would clear the queue.
        Engine.Reset();

        // This is the root that Describe's enabled counts and Destroy cover, and its trackable
        // receives the track command.
        target = Add("ImageTarget", null, true, typeof(TrackableBehaviour), typeof(DefaultTrackableEventHandler));
        trackable = target.GetComponent<TrackableBehaviour>();
        trackable.TrackableName = "RainShadowMap";
        handler = target.GetComponent<DefaultTrackableEventHandler>();

        // The controller is made without Add, so it has no parent and stays outside the target's
        // counted tree.
        controller = new GameObject("Slideshow", typeof(StartupScript), typeof(CameraControlScript));
        slideshow = controller.GetComponent<StartupScript>();
        buttons = controller.GetComponent<CameraControlScript>();
        StartupScript s = slideshow;
        CameraControlScript b = buttons;

        GameObject model = Add("Model", target, true, typeof(Renderer), typeof(Collider));
        b.theModel = s.theModel = model;
        // These are created inactive. Only each object's own flag is recorded, so Describe lists
        // it under shown as soon as that flag is set.
        b.theMap = s.theMap = Add("Map", model, false, typeof(Renderer));
        s.MapShadows = Add("MapShadows", model, false, typeof(Renderer));
        s.AstoriaSign = Add("AstoriaSign", model, false, typeof(Renderer));
        s.TheDallesSign = Add("TheDallesSign", model, false, typeof(Renderer));
        s.AstoriaCircle = Add("AstoriaCircle", model, false, typeof(Renderer));
        s.TheDallesCircle = Add("TheDallesCircle", model, false, typeof(Renderer));
        s.DistanceArrow = Add("DistanceArrow", model, false, typeof(Renderer));
        s.StormSystem = Add("StormSystem", model, true);
        s.RainCloud = Add("RainCloud", s.StormSystem, true, typeof(Renderer));
        s.RainSheet1 = Add("RainSheet1", s.StormSystem, true, typeof(Renderer));
        s.RainSheet2 = Add("RainSheet2", s.StormSystem, true, typeof(Renderer));
        s.RainSheet3 = Add("RainSheet3", s.StormSystem, true, typeof(Renderer));

        GameObject screen = Add("Screen", target, true, typeof(RectTransform), typeof(Canvas));
        b.theScreen = screen;
        s.TextPanel = Add("TextPanel", screen, true, typeof(RectTransform));
        b.theTitle = s.TitleObject = Add("Title", s.TextPanel, true, typeof(RectTransform), typeof(Text));
        b.titleText = s.centerTitle = Caption(s.TitleObject, 64);
        b.theText = s.TextObject = Add("Text", s.TextPanel, true, typeof(RectTransform), typeof(Text));
        b.textText = s.centerText = Caption(s.TextObject, 42);
        s.timeBar = Add("TimeBar", screen, true, typeof(RectTransform));
        s.timeText = Label("TimeText", screen, string.Empty);
        s.maxTime = 93f;

        b.ControlMenu = s.ControlMenu = Add("ControlMenu", screen, true, typeof(RectTransform));
        // Each label is a child Text whose string is the starting state: the toggles read SHOW MAP
        // and SHOW CIRCLES, the title and text channels 255, and the special channels 0, 167 and
        // 255.
        b.mapToggleText = s.mapToggleText = Label("MapToggle", s.ControlMenu, "SHOW MAP");
        b.dotToggleText = s.dotToggleText = Label("DotToggle", s.ControlMenu, "SHOW CIRCLES");
        b.TextMenu = s.TextMenu = Add("TextMenu", screen, true, typeof(RectTransform));
        b.ColorMenu = s.ColorMenu = Add("ColorMenu", screen, true, typeof(RectTransform));
        b.ColorLabels = s.ColorLabels = Add("ColorLabels", screen, true, typeof(RectTransform));
        b.titleRvalue = s.titleRvalue = Label("TitleR", s.ColorLabels, "255");
        b.titleGvalue = s.titleGvalue = Label("TitleG", s.ColorLabels, "255");
        b.titleBvalue = s.titleBvalue = Label("TitleB", s.ColorLabels, "255");
        b.textRvalue = s.textRvalue = Label("TextR", s.ColorLabels, "255");
        b.textGvalue = s.textGvalue = Label("TextG", s.ColorLabels, "255");
        b.textBvalue = s.textBvalue = Label("TextB", s.ColorLabels, "255");
        b.specialRvalue = s.specialRvalue = Label("SpecialR", s.ColorLabels, "0");
        b.specialGvalue = s.specialGvalue = Label("SpecialG", s.ColorLabels, "167");
        b.specialBvalue = s.specialBvalue = Label("SpecialB", s.ColorLabels, "255");
        b.theSet = s.theSet = Add("Set", screen, true, typeof(RectTransform));
    }

    /// <summary>
    /// Setting the parent keeps local values, and a null parent leaves the object at the root.
    /// SetActive records only this object's flag, so children of an inactive parent still report
    /// activeSelf as true.
    /// </summary>
    private static GameObject Add(string name, GameObject parent, bool active, params Type[] components)
    {
        var gameObject = new GameObject(name, components);
        gameObject.transform.parent = parent?.transform;
        gameObject.SetActive(active);
        return gameObject;
    }

    private static Text Caption(GameObject gameObject, int fontSize)
    {
        Text caption = gameObject.GetComponent<Text>();
        caption.fontSize = fontSize;
        return caption;
    }

    private static Text Label(string name, GameObject parent, string text)
    {
        Text label = Add(name, parent, true, typeof(RectTransform), typeof(Text)).GetComponent<Text>();
        label.text = text;
        return label;
    }

    /// <summary>
    /// Carries out one typed command; returns an error message, or null.
    /// </summary>
    public string Command(string line)
    {
        string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        // Only the exact two-word form counts. "wait" alone, or with extra words, falls through to
        // the button lookup and is reported as no such button.
        if (words.Length == 2 && words[0] == "wait")
        {
            // Invariant culture keeps "0.5" a half second in any locale, and negative values are
            // refused.
            if (!float.TryParse(words[1], NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds) || seconds < 0f)
            {
                return "error: not a number of seconds: " + words[1];
            }
            // Engine.Run rounds to whole frames of 1/64 s. "wait 1" runs 64 frames, while "wait
            // 0.001" is 0.064 frames, rounds to 0 and runs none.
            Engine.Run(seconds);
            return null;
        }
        if (words.Length == 2 && words[0] == "track")
        {
            // The name is checked first because Enum.Parse alone would also accept a numeric
            // string such as "2". Names are case-sensitive, so "tracked" is refused.
            if (!Enum.GetNames<TrackableBehaviour.Status>().Contains(words[1]))
            {
                return "error: unknown status: " + words[1];
            }
            // Every registered handler is told the previous and the new status, even when both are
            // the same.
            trackable.ReportStatus(Enum.Parse<TrackableBehaviour.Status>(words[1]));
            return null;
        }
        // The whole line is the method name. It must match, case-sensitively, a public
        // parameterless instance method declared on CameraControlScript itself, so inherited
        // members such as StartCoroutine cannot be reached.
        MethodInfo button = typeof(CameraControlScript).GetMethod(line, BindingFlags.Public | BindingFlags.Instance | BindingFlags.DeclaredOnly, Type.EmptyTypes);
        if (button == null)
        {
            return "error: no such button or command: " + line;
        }
        try
        {
            // An exception thrown inside the button arrives wrapped in TargetInvocationException.
            // Turning it into a message keeps the input loop running.
            button.Invoke(buttons, null);
        }
        catch (TargetInvocationException e)
        {
            return "error: " + line + ": " + e.InnerException.Message;
        }
        return null;
    }

    /// <summary>
    /// What the screen shows.
    /// </summary>
    public string Describe()
    {
        StartupScript s = slideshow;
        Rect bar = StartupScript.Get_Rect(s.timeBar);
        Quaternion rotation = s.theModel.transform.rotation;
        // Objects with their own active flag set appear on the shown line in this order, and a
        // child of an inactive parent still counts. StormSystem, RainCloud and TextPanel are never
        // listed.
        GameObject[] toggled = { s.AstoriaSign, s.TheDallesSign, s.AstoriaCircle, s.TheDallesCircle, s.DistanceArrow, s.RainSheet1, s.RainSheet2, s.RainSheet3, s.MapShadows, s.theMap, s.ControlMenu, s.TextMenu, s.ColorMenu, s.ColorLabels, s.theSet };
        return string.Join("\n",
            "time " + Number(Time.time) + "  clock " + s.timeText.text + "  bar " + Number(bar.width) + "x" + Number(bar.height),
            "title " + CaptionLine(s.centerTitle, s.TitleObject),
            "text  " + CaptionLine(s.centerText, s.TextObject),
            "model at " + Position(s.theModel.transform.position) + " rotation (" + string.Join(", ", new[] { rotation.x, rotation.y, rotation.z, rotation.w }.Select(Number)) + ")",
            "storm at " + Position(s.StormSystem.transform.localPosition) + "  cloud " + Number(s.RainCloud.transform.localScale.x) + "  panel at " + Position(s.TextPanel.transform.localPosition),
            "shown: " + string.Join(" ", toggled.Where(gameObject => gameObject.activeSelf).Select(gameObject => gameObject.name)),
            "labels: title " + Colour(s.titleRvalue, s.titleGvalue, s.titleBvalue) + "  text " + Colour(s.textRvalue, s.textGvalue, s.textBvalue) + "  special " + Colour(s.specialRvalue, s.specialGvalue, s.specialBvalue) + "  map \"" + s.mapToggleText.text + "\"  circles \"" + s.dotToggleText.text + "\"",
            "target enabled: renderers " + Enabled<Renderer>() + "  colliders " + Enabled<Collider>() + "  canvases " + Enabled<Canvas>());
    }

    /// <summary>
    /// Prints up to four decimals with trailing zeros dropped, in invariant culture: 0.015625
    /// prints as 0.0156, 2.0 as 2 and 1.5 as 1.5.
    /// </summary>
    private static string Number(float value) => value.ToString("0.####", CultureInfo.InvariantCulture);

    private static string Position(Vector3 v) => "(" + Number(v.x) + ", " + Number(v.y) + ", " + Number(v.z) + ")";

    private static string Colour(Text r, Text g, Text b) => r.text + " " + g.text + " " + b.text;

    /// <summary>
    /// Newlines are escaped so each caption stays on one output line. The colour is the three bytes
    /// in hex without alpha, so 247, 255, 255 gives F7FFFF.
    /// </summary>
    private static string CaptionLine(Text caption, GameObject gameObject) =>
        "\"" + caption.text.Replace("\n", "\\n") + "\" size " + caption.fontSize + " colour " + caption.color.r.ToString("X2") + caption.color.g.ToString("X2") + caption.color.b.ToString("X2") + " at " + Position(gameObject.transform.localPosition);

    /// <summary>
    /// Counts over the target and all its descendants, inactive ones included, as enabled/total. As
    /// built, that covers 12 renderers, 1 collider and 1 canvas, and nothing under the controller
    /// is counted.
    /// </summary>
    private string Enabled<T>() where T : Behaviour
    {
        T[] all = target.GetComponentsInChildren<T>(true);
        return all.Count(component => component.enabled) + "/" + all.Length;
    }

    /// <summary>
    /// Destroys the scene, so each script's OnDestroy runs.
    /// </summary>
    public void Destroy()
    {
        // Every MonoBehaviour in each tree has its coroutines stopped and gets OnDestroy before
        // any object is marked destroyed. The target's tree goes first, then the controller's.
        UnityEngine.Object.Destroy(target);
        UnityEngine.Object.Destroy(controller);
    }
}

public static class Program
{
    public static void Main()
    {
        var scene = new Scene();
        // Runs Start on every queued behaviour before any command, so the first description
        // already shows what Start set up. Coroutines step once when they are started and resume
        // on later frames.
        Engine.Frame();
        Console.WriteLine(scene.Describe());
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            line = line.Trim();
            if (line.Length > 0)
            {
                Console.WriteLine("> " + line);
                // A failed command prints only its error. Otherwise the fresh description follows
                // the echoed command.
                Console.WriteLine(scene.Command(line) ?? scene.Describe());
            }
        }
        scene.Destroy();
    }
}
