// The host: registers the scenes, loads scene 0, runs the frame loop and takes typed commands, one a line,
// from stdin or from the file named on the command line. Options: --size WxH (screen), --seed N.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Reads arguments left to right: --size and --seed each consume the next argument, and any
    /// other argument is opened as the command file, so a later path replaces an earlier one.
    /// </summary>
    public static int Main(string[] args)
    {
        TextReader input = Console.In;
        for (int i = 0; i < args.Length; i++)
        {
            if (args[i] == "--size" && i + 1 < args.Length)
            {
                // "1080x1920" splits into 1080 and 1920; a value with no x leaves one part, so
                // reading the height throws, and int.Parse throws on non-digits.
                var size = args[++i].Split('x');
                Screen.width = int.Parse(size[0]);
                Screen.height = int.Parse(size[1]);
            }
            else if (args[i] == "--seed" && i + 1 < args.Length) UnityEngine.Random.InitState(int.Parse(args[++i]));
            else input = new StreamReader(args[i]);
        }
        Start();
        string line;
        // Input stops when the game requests quit, when input runs out, or at a line reading quit,
        // which is echoed but not run.
        while (!Application.quitRequested && (line = input.ReadLine()) != null)
        {
            if (string.IsNullOrWhiteSpace(line)) continue;
            // Each command is echoed before its output so a transcript pairs them; blank lines are
            // skipped without an echo.
            Console.WriteLine("> " + line.Trim());
            if (line.Trim() == "quit") break;
            Console.WriteLine(Command(line));
        }
        return 0;
    }

    public static void Start()
    {
        Scenes.Register();
        Engine.LoadScene(0);
        // The two steps run after scene 0 loads, so that scene has advanced before the first
        // command runs.
        Engine.Step();
        Engine.Step();
    }

    /// <summary>Runs one typed command and returns what it prints.</summary>
    public static string Command(string line)
    {
        // The split keeps everything after the first space as one argument, so "swipe left" gives
        // "swipe" and "left", and a bare "wait" gives an empty argument that fails the number
        // check.
        var words = line.Trim().Split(' ', 2);
        string arg = words.Length > 1 ? words[1].Trim() : "";
        // The argument is parsed once with the invariant culture, so "1.5" reads the same under
        // any locale; commands that take no number ignore the result.
        bool isNumber = float.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out float seconds);
        string notANumber = words[0] + " takes a number of seconds, not '" + arg + "'";
        switch (words[0])
        {
            case "wait":
                if (!isNumber) return notANumber;
                Engine.Run(seconds);
                return "";
            case "hold":
                if (!isNumber) return notANumber;
                // The touch starts, the game runs for the given seconds, the touch ends, and one
                // more step lets the game react to the release.
                Scenes.Canvas.TouchDetected();
                Engine.Run(seconds);
                Scenes.Canvas.NotTouching();
                Engine.Step();
                return "";
            case "press":
                return Press(arg);
            case "swipe":
                if (arg != "left" && arg != "right") return "unknown direction " + arg;
                return Swipe(arg == "left");
            case "key":
                if (arg != "escape") return "unknown key " + arg;
                Input.Press(KeyCode.Escape);
                Engine.Step();
                return "";
            case "background":
                if (!isNumber) return notANumber;
                // Pause and loss of focus are broadcast before the clock jumps, and their
                // reversals come after it in the opposite order, then one step.
                Engine.Broadcast("OnApplicationPause", true);
                Engine.Broadcast("OnApplicationFocus", false);
                Time.Away(seconds);
                Engine.Broadcast("OnApplicationFocus", true);
                Engine.Broadcast("OnApplicationPause", false);
                Engine.Step();
                return "";
            case "screen":
                return ScreenText();
            case "state":
                return State();
            default:
                return "unknown command " + words[0];
        }
    }

    /// <summary>
    /// Passes only for a live object that is active in the hierarchy and whose world x scale
    /// exceeds 0.01, so panels scaled to zero on x count as hidden.
    /// </summary>
    static bool Shown(GameObject go) => go && go.activeInHierarchy && Math.Abs(go.transform.lossyScale.x) > 0.01f;

    static string Press(string name)
    {
        // When the name is unknown, the reply lists every button the current scene registered.
        if (!Scenes.Buttons.TryGetValue(name, out var button)) return "no button " + name + "; buttons: " + string.Join(", ", Scenes.Buttons.Keys);
        if (!Shown(button.button)) return name + " is not on screen";
        // The wired method is called directly, with no pointer event, then one step lets its
        // effects show.
        button.click();
        Engine.Step();
        return "";
    }

    static string Swipe(bool left)
    {
        if (!Shown(Scenes.Drag.gameObject)) return "the garage is not open";
        // The drag runs from x 540 to 240 for left or to 840 for right, 300 pixels either way at
        // the same height; after the drag ends, half a second passes before the selected panel is
        // read.
        var data = new PointerEventData { pressPosition = new Vector2(540, 960), position = new Vector2(left ? 240 : 840, 960) };
        Scenes.Drag.OnDrag(data);
        Engine.Run(0.1f);
        Scenes.Drag.OnEndDrag(data);
        Engine.Run(0.5f);
        return "garage panel " + Scenes.Garage.SelectedSubPanelNumber;
    }

    static string ScreenText()
    {
        var lines = new List<string>();
        foreach (var go in Engine.Live().Where(g => Shown(g)))
        {
            // An object reports text from the first of Text, TMP_Text or TextMesh it has, and only
            // when that component's alpha exceeds 0.01.
            string text = go.GetComponent<Text>() is Text t && t.color.a > 0.01f ? t.text
                : go.GetComponent<TMP_Text>() is TMP_Text tmp && tmp.color.a > 0.01f ? tmp.text
                : go.GetComponent<TextMesh>() is TextMesh mesh && mesh.color.a > 0.01f ? mesh.text : null;
            if (!string.IsNullOrEmpty(text)) lines.Add("  text " + go.name + ": " + text);
        }
        // Fill amounts print with two decimals, so 0.4 shows as 0.40.
        lines.AddRange(Scenes.Fills.Where(f => Shown(f.gameObject) && f.color.a > 0.01f).Select(f => "  fill " + f.name + ": " + f.fillAmount.ToString("0.00", CultureInfo.InvariantCulture)));
        lines.Add("  open: " + string.Join(", ", Scenes.Panels.Where(p => Shown(p)).Select(p => p.name)));
        return "scene " + Engine.ActiveScene + "\n" + string.Join("\n", lines);
    }

    static string State()
    {
        var gcc = Scenes.Canvas;
        // Outside scene 1, or once the canvas is destroyed, only the scene number is reported.
        if (Engine.ActiveScene != 1 || !gcc) return "scene " + Engine.ActiveScene;
        var car = gcc.Car;
        // An index below MenDropped counts as dropped; with MenDropped 2, passengers 0 and 1 are
        // dropped, and the rest are aboard if PickedByCar, else waiting.
        var men = car.MenToPickUpList.Select((m, i) => "  passenger " + i + ": " + (car.MenDropped > i ? "dropped" : m.PickedByCar ? "aboard" : "waiting") + " at " + m.transform.position);
        return "level " + PlayerPrefs.GetInt("CurrentLevel") + ", city " + gcc.cityInfoIndex + " " + gcc.cityName[gcc.cityInfoIndex]
            + ", cash " + PlayerPrefs.GetInt("Cash") + " (this run " + gcc.CashCollectedInThisRun + ")\n"
            + "  car " + car.GetComponent<SpriteRenderer>().sprite.name + " at " + car.transform.position + " speed " + car.m_speed.ToString("0.00", CultureInfo.InvariantCulture) + (car.m_running ? " running" : " stopped")
            + (car.TouchDetected ? " held" : "") + (car.LevelComplete ? " LevelComplete" : "") + (car.GameOver ? " GameOver" : "")
            + ", picked " + car.menPicked + ", dropped " + car.MenDropped + " of " + car.MenToPickUpList.Count + "\n"
            + string.Join("\n", men) + "\n"
            + "  landmark " + GameManager.Instance.LDC.LocationName.locationText.text + " at " + GameManager.Instance.LDC.transform.position + "\n"
            + "  switches: adShow " + Const.adShow + ", permanent_banner " + Const.permanent_banner + ", forceToExit " + Const.forceToExit + ", autoVedio " + Const.autoVedio + "\n"
            + "  prefs: " + string.Join(", ", PlayerPrefs.All.Select(p => p.Key + "=" + p.Value));
    }
}
