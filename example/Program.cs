// The start: builds the scenes, opens Home, then reads one command a line from standard input and
// prints what a player would see after each. Commands are listed in the README.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

/// <summary>
/// Start must run once before any Run, since it registers the scenes and opens Home; Run and Report
/// then share the Engine state and the sound, page and log lists.
/// </summary>
public static class Commands
{
    public static void Start()
    {
        Scenes.Register();
        Engine.LoadScene(Scenes.Home);
        // One frame is stepped after the load so that Home has started before the first report,
        // the same extra step Frames adds after a load.
        Engine.Step();
    }

    /// <summary>Carries out one command; false when it is not understood.</summary>
    public static bool Run(string line)
    {
        // Repeated spaces are dropped, and exactly a verb and one argument are accepted: "wait 30"
        // passes, while "wait" alone or "wait 3 4" gives false.
        string[] words = line.Trim().Split(' ', StringSplitOptions.RemoveEmptyEntries);
        if (words.Length != 2) return false;
        string what = words[1];
        switch (words[0])
        {
            case "tap":
                // The argument is "Type.Method". Without a dot, or with more than one, the method
                // name becomes "", which GetMethod never finds, so the command gives false.
                string[] parts = what.Split('.');
                // The component is taken from the first object in Engine.Objects(true) that has a
                // component whose type name matches.
                Component target = Engine.Objects(true).Select(go => go.GetComponent(parts[0])).FirstOrDefault(c => c != null);
                MethodInfo method = target?.GetType().GetMethod(parts.Length == 2 ? parts[1] : "", BindingFlags.Instance | BindingFlags.Public);
                if (method == null) return false;
                // Every parameter of the method is passed as null.
                method.Invoke(target, method.GetParameters().Select(p => (object)null).ToArray());
                break;
            case "show":
                // Unlike the other verbs, this one searches Engine.Objects(false), and the name
                // must match exactly.
                GameObject shown = Engine.Objects(false).FirstOrDefault(go => go.name == what);
                if (shown == null) return false;
                shown.SetActive(true);
                break;
            case "hold":
            case "release":
                // Enum.TryParse is case-sensitive here and also accepts a numeric string such as
                // "32". "hold" presses the key and "release" lets it go.
                if (!Enum.TryParse(what, out KeyCode key)) return false;
                Engine.SetKey(key, words[0] == "hold");
                break;
            case "touch":
            case "untouch":
                // Only the first active object with that exact name is looked at, and it must
                // carry an ETCButton.
                ETCButton button = Engine.Objects(true).FirstOrDefault(go => go.name == what)?.GetComponent<ETCButton>();
                if (button == null) return false;
                if (words[0] == "touch") button.Touch();
                else button.Release();
                break;
            case "wait":
                // Returning here skips the shared Frames(1) below, so "wait 3" steps exactly three
                // frames, plus one more if a scene loaded.
                if (!int.TryParse(what, out int frames) || frames < 1) return false;
                Frames(frames);
                return true;
            default:
                return false;
        }
        // Every other successful verb steps one frame, so that its effect shows in the report that
        // follows.
        Frames(1);
        return true;
    }

    /// <summary>Steps frames; after a scene load, one more so that the new scene has started.</summary>
    public static void Frames(int count)
    {
        // Comparing LoadCount before and after the loop catches any load during it. For example,
        // count 2 with a load in the first frame steps three times.
        int loads = Engine.LoadCount;
        for (int i = 0; i < count; i++) Engine.Step();
        if (Engine.LoadCount != loads) Engine.Step();
    }

    /// <summary>What a player would see and hear since the last report.</summary>
    public static string Report()
    {
        var text = new StringBuilder();
        var shown = Engine.Objects(true).ToList();
        // The scene name is the type name of the first HomeScene, ReadyScene or MainScene
        // component on an active object. If none is found it is null, and the header reads "== ,
        // frame n".
        string scene = shown.Select(go => go.GetComponent("HomeScene") ?? go.GetComponent("ReadyScene") ?? go.GetComponent("MainScene")).FirstOrDefault(c => c != null)?.GetType().Name;
        // The clock counts as frozen only when timeScale is exactly 0.
        text.AppendLine($"== {scene}, frame {Engine.FrameCount}{(Time.timeScale == 0f ? ", time frozen" : "")}");
        // A label is marked red only when its colour equals Color.red exactly.
        text.AppendLine("labels: " + string.Join(" | ", shown.Select(go => go.GetComponent<UILabel>()).Where(l => l != null)
            .Select(l => $"{l.name} \"{l.text}\"{(l.color.Equals(Color.red) ? " (red)" : "")}")));
        text.AppendLine("sprites: " + string.Join(" | ", shown.Select(go => go.GetComponent<UISprite>()).Where(s => s != null).Select(s => $"{s.name} \"{s.spriteName}\"")));
        text.AppendLine("popups: " + string.Join(", ", shown.Where(go => go.name.StartsWith("Popup")).Select(go => go.name)));
        GameObject hero = shown.FirstOrDefault(go => go.name == "Hero");
        // This line is written only while an active object is named Hero. Its protected flag is
        // true when an active object named Shield exists.
        if (hero != null)
            text.AppendLine($"hero: at {hero.transform.position}, clip {hero.GetComponent<tk2dSpriteAnimator>().ClipName}, "
                + $"big {GameContex.isSupperMario}, shooting {GameContex.isShooting}, shield {GameContex.isShield}, "
                + $"protected {shown.Any(go => go.name == "Shield")}");
        // The touch buttons are listed only while the MoveButtons parent is active.
        if (shown.Any(go => go.name == "MoveButtons"))
            text.AppendLine("touch buttons: " + string.Join(", ", shown.Where(go => go.GetComponent<ETCButton>() != null).Select(go => go.name)));
        // Objects are listed when their name ends in "(Clone)" or they carry an enemy, plant or
        // flag controller. Text meshes show their text, and a fallen EnemyController shows
        // "(down)".
        var things = shown.Where(go => go.name.EndsWith("(Clone)") || go.GetComponent<EnemyController>() != null || go.GetComponent<EnemyHoaController>() != null || go.GetComponent<CotCoControler>() != null)
            .Select(go => $"{go.name}{(go.GetComponent<tk2dTextMesh>() is tk2dTextMesh mesh ? " \"" + mesh.text + "\"" : "")}"
                + $"{(go.GetComponent<EnemyController>() is EnemyController e && e.enemyDie ? " (down)" : "")} at {go.transform.position}");
        text.AppendLine("objects: " + string.Join(", ", things));
        text.AppendLine($"lives {GameContex.numLifes}, level {GameContex.curLevel}, next {GameContex.nextLevel}, score {GameContex.numScore}, coins {GameContex.numCoin}");
        // The comparison with true also covers the null that the null-conditional gives when no
        // active soundBG exists, which reports stopped.
        text.AppendLine("music: " + (shown.FirstOrDefault(go => go.name == "soundBG")?.GetComponent<AudioSource>().isPlaying == true ? "playing" : "stopped"));
        // Each list is emptied once reported, so every report shows only what happened since the
        // previous one.
        Drain(text, "sounds", Engine.Sounds, ", ");
        Drain(text, "pages", Engine.Urls, ", ");
        Drain(text, "log", Engine.Log, "\n  ");
        return text.ToString();
    }

    /// <summary>
    /// An empty list adds no line but is still cleared.
    /// </summary>
    static void Drain(StringBuilder text, string title, List<string> lines, string separator)
    {
        if (lines.Count > 0) text.AppendLine(title + ": " + string.Join(separator, lines));
        lines.Clear();
    }
}

public static class Program
{
    public static void Main()
    {
        // With invariant culture as the default, the numbers in reports do not depend on the
        // machine's locale.
        CultureInfo.DefaultThreadCurrentCulture = CultureInfo.InvariantCulture;
        Commands.Start();
        Console.Write(Commands.Report());
        string line;
        // The loop reads until standard input ends, when ReadLine returns null.
        while ((line = Console.ReadLine()) != null)
        {
            // Blank lines and lines starting with # are skipped without an echo or a frame step.
            if (line.Trim().Length == 0 || line.TrimStart().StartsWith("#")) continue;
            Console.WriteLine("> " + line.Trim());
            // A failed command prints no report, and no frame is stepped for it.
            if (!Commands.Run(line)) Console.WriteLine("not understood, or nothing shown by that name: " + line.Trim());
            else Console.Write(Commands.Report());
        }
    }
}
