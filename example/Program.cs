// The host's part: registers the scenes, loads the first, and moves the finger as commands on
// standard input say: wait SECONDS, down NAME, up, tap NAME. After each, one line of the screen.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

/// <summary>
/// Each input line becomes a command word and an optional name, dispatched to Wait, Down, Up or
/// Tap, which report whether they could act; success prints Screen's status line, failure the
/// rejected line. Time moves only through these commands: Wait runs whole frames, and Down and Up
/// each run one frame after moving the finger, so a tap spans two frames.
/// </summary>
public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        Engine.LoadScene("Loading");
        string line;
        while ((line = Console.ReadLine()) != null)
        {
            // At most two parts, so a name keeps its spaces: "tap Play Btn" gives "tap" and "Play
            // Btn".
            var words = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
            {
                continue;
            }
            string name = words.Length > 1 ? words[1].Trim() : "";
            // Seconds are parsed in the invariant culture, so "wait 0.5" reads the same on any
            // machine; an unknown command word yields false.
            bool done = words[0] switch
            {
                "wait" => Wait(float.Parse(name, CultureInfo.InvariantCulture)),
                "down" => Down(name),
                "up" => Up(),
                "tap" => Tap(name),
                _ => false,
            };
            Console.WriteLine(done ? Screen() : "cannot: " + line.Trim());
        }
    }

    public static bool Wait(float seconds)
    {
        // Run rounds to whole frames of 1/60 s: 0.5 s runs 30 frames, and anything under half a
        // frame runs none.
        Engine.Run(seconds);
        return true;
    }

    /// <summary>Holds the finger on the on-screen object of that name, or slides it there.</summary>
    public static bool Down(string name)
    {
        var cam = GameObject.FindGameObjectWithTag("MainCamera")?.GetComponent<Camera>();
        // Names repeat across panels, so only an active object whose position falls inside the
        // screen counts, and the first in scene order wins; without a tagged camera, as in the
        // Loading scene, down fails.
        var target = cam == null ? null : Engine.SceneObjects.FirstOrDefault(o => o.name == name && OnScreen(cam, o));
        if (target == null)
        {
            return false;
        }
        Input.Press(cam.WorldToScreenPoint(target.transform.position));
        Engine.Frame();
        return true;
    }

    public static bool Up()
    {
        Input.Release();
        Engine.Frame();
        return true;
    }

    public static bool Tap(string name)
    {
        // Up runs only when Down found its target.
        return Down(name) && Up();
    }

    static bool OnScreen(Camera cam, GameObject o)
    {
        var p = cam.WorldToScreenPoint(o.transform.position);
        return p.x >= 0 && p.x <= UnityEngine.Screen.width && p.y >= 0 && p.y <= UnityEngine.Screen.height;
    }

    /// <summary>Time, screen, chimp, distance, the game-over texts when shown, and the rope ahead.</summary>
    public static string Screen()
    {
        string text = "t=" + Time.time.ToString("F2", CultureInfo.InvariantCulture) + "s";
        if (InputManager.INST == null)
        {
            return text + " loading";
        }
        var cam = GameObject.FindGameObjectWithTag("MainCamera").GetComponent<Camera>();
        text += " screen=" + InputManager.INST.GameScreen + " chimp=" + Chimp.INST.State
            + " distance=" + GameObject.Find("CurrentDistance").GetComponent<TextMesh>().text;
        // The game-over panel is built 10 units above the camera, so these texts appear only while
        // its position lies inside the screen.
        if (OnScreen(cam, GameObject.Find("GameOverScreen")))
        {
            text += " final=" + GameObject.Find("FinalDistanceTxt").GetComponent<TextMesh>().text
                + " best=" + GameObject.Find("BestTxt").GetComponent<TextMesh>().text;
        }
        float chimpX = Chimp.INST.transform.position.x;
        // Rope items from 0.8 behind the chimp up to ChimpLocaltor.Right, left to right, without
        // the fixed edge spark; "SWW" is a spark then two woods, and any other type shows as B.
        var rope = Engine.SceneObjects.Select(o => o.GetComponent<RopeItem>())
            .Where(r => r != null && r.name != "FixedSpark" && r.transform.position.x > chimpX - 0.8f && r.transform.position.x < ChimpLocaltor.Right)
            .OrderBy(r => r.transform.position.x)
            .Select(r => r.Type == RopeItemType.Spark ? "S" : r.Type == RopeItemType.Wood ? "W" : "B");
        return text + " rope=" + string.Concat(rope);
    }
}
