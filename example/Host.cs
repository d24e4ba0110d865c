// The host's part of the game, what Unity's player does: it starts a scene, runs the frames and turns
// typed commands into mouse, keyboard, button and network input (see README).
using System.Globalization;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using Object = UnityEngine.Object;

public static class Host
{
    /// <summary>
    /// Last mouse position given by press or move, so that release lets the button go where the
    /// pointer already is instead of moving it.
    /// </summary>
    static float _mouseX, _mouseY;

    /// <summary>
    /// Clears the engine and input axes, resets the mouse to the origin with no button held (which
    /// already runs one frame), fills Engine.Scenes through Scenes.Register and only then loads the
    /// named scene and runs one more frame.
    /// </summary>
    public static void Start(string scene)
    {
        Engine.Clear();
        Input.Axes.Clear();
        Mouse(0, 0, false);
        Scenes.Register();
        SceneManager.LoadScene(scene);
        Engine.Frame();
    }

    /// <summary>
    /// Each mouse command costs exactly one frame, so the button state it sets is seen by that
    /// frame's updates.
    /// </summary>
    static void Mouse(float x, float y, bool held)
    {
        (_mouseX, _mouseY) = (x, y);
        Input.SetMouse(x, y, held);
        Engine.Frame();
    }

    /// <summary>
    /// Invariant culture, so "0.5" means a half whatever the machine's locale.
    /// </summary>
    static float F(string s) => float.Parse(s, CultureInfo.InvariantCulture);

    public static void Do(string line)
    {
        // Words are split on single spaces with empties dropped; an empty line gives null here and
        // falls to the default branch, while a command short of arguments throws on the missing
        // index.
        string[] w = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
        switch (w.FirstOrDefault())
        {
            case "wait":
                // Seconds at 60 frames each: "wait 0.5" gives 30 frames, and a negative time or
                // one under 1/120 s gives none.
                for (int i = (int)Math.Round(F(w[1]) * 60); i > 0; i--) Engine.Frame();
                break;
            case "press": Mouse(F(w[1]), F(w[2]), true); break;
            // Same as press: the button stays held, so a press followed by moves reads as a drag.
            case "move": Mouse(F(w[1]), F(w[2]), true); break;
            case "release": Mouse(_mouseX, _mouseY, false); break;
            case "axis": Input.Axes[w[1]] = F(w[2]); break;
            case "click":
                string[] call = w[1].Split('.');
                // The first enabled MonoBehaviour whose type name matches the part before the dot;
                // First throws if none does, and the method must be public and take no arguments.
                MonoBehaviour target = Object.FindObjectsOfType<MonoBehaviour>().First(m => m.GetType().Name == call[0] && m.enabled);
                target.GetType().GetMethod(call[1]).Invoke(target, null);
                Engine.Frame();
                break;
            case "remote" when w[1] == "join":
                // Everything between "join" and the last two words is the prefab name, so "remote
                // join Player One 3 0" joins with prefab "Player One" at (3, 0).
                RemotePlayer.Join(string.Join(" ", w[2..^2]), new Vector3(F(w[^2]), F(w[^1])));
                Engine.Frame();
                break;
            case "remote" when w[1] == "send":
                // Values in order: two floats, a Vector2 from two words, a bool and a float.
                RemotePlayer.Send(F(w[2]), F(w[3]), new Vector2(F(w[4]), F(w[5])), bool.Parse(w[6]), F(w[7]));
                Engine.Frame();
                break;
            case "remote" when w[1] == "leave":
                RemotePlayer.Leave();
                Engine.Frame();
                break;
            case "show": Show(); break;
            default: Console.WriteLine("Unknown command: " + line); break;
        }
    }

    /// <summary>
    /// Prints every object's name, tag and 2D position, plus its text with newlines shown as " | ",
    /// its health and its last sent values where it has them.
    /// </summary>
    static void Show()
    {
        Console.WriteLine("Scene: " + Engine.SceneName);
        foreach (GameObject go in Object.FindObjectsOfType<GameObject>())
        {
            Console.WriteLine($"  {go.name} [{go.tag}] {(Vector2)go.transform.position}");
            if (go.GetComponent<UnityEngine.UI.Text>() is { } text) Console.WriteLine($"    text: {text.text.Replace("\n", " | ")}");
            if (go.GetComponent<HealthScript>() is { } health) Console.WriteLine($"    health: {health.Health}");
            if (go.GetComponent<PhotonView>() is { LastSent.Length: > 0 } view) Console.WriteLine($"    sent: {string.Join(", ", view.LastSent)}");
        }
    }
}

public static class Program
{
    public static void Main(string[] args)
    {
        Host.Start(args.FirstOrDefault() ?? "Menu");
        // Reads commands until the input ends.
        for (string line; (line = Console.ReadLine()) != null;) Host.Do(line);
    }
}
