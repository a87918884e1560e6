// The host's part, which Unity plays in the game: the build's scenes, the frame loop and input, from standard input.
using System;
using System.Globalization;
using System.IO;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Seconds of game time per frame; "wait" turns seconds into frames by dividing by this.
    /// </summary>
    const float Step = 0.02f;

    public static void Main()
    {
        Start();
        Run(Console.In);
        // Quit is sent only if no command already quit, so OnApplicationQuit reaches the
        // components once when the input ends.
        if (!Engine.quit) Application.Quit();
    }

    /// <summary>Registers the build's scenes, loads "Start" and runs a frame.</summary>
    public static void Start()
    {
        // The "Start" scene holds the same objects as "Level" plus an InitController; each lambda
        // runs when its scene is loaded.
        SceneManager.AddScene("Start", () => { new GameObject("InitController").AddComponent<InitController>(); BuildLevel(); });
        SceneManager.AddScene("Level", BuildLevel);
        SceneManager.LoadScene("Start");
        // LoadScene only marks the scene as pending; this frame builds it before any Start or
        // Update message.
        Engine.Frame(Step);
    }

    // What both scenes hold: the AdController and the popup.
    static void BuildLevel()
    {
        new GameObject("AdController").AddComponent<AdController>();
        GameObject popUp = new GameObject("PopUp");
        GameObject windows = Child(popUp, "windows");
        // Children are added in enum order, so a window's child index equals its PopUpType value.
        foreach (string type in Enum.GetNames(typeof(PopUpType))) Child(windows, type);
        Child(popUp, "btn-confrim").AddComponent<Image>();
        PopUpController controller = new GameObject("PopUpController").AddComponent<PopUpController>();
        popUp.transform.parent = controller.transform;
        controller.PopUp = popUp;
        controller.ButtonSpr = new[] { new Sprite { name = "btn-plain" }, new Sprite { name = "btn-video" } };
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject child = new GameObject(name);
        child.transform.parent = parent.transform;
        return child;
    }

    /// <summary>One command a line, each followed by a frame, until the input ends or the game quits.</summary>
    public static void Run(TextReader input)
    {
        // The frame in the loop's step runs after every line, even one that failed. Quit is
        // checked before each line is read.
        for (string line; !Engine.quit && (line = input.ReadLine()) != null; Engine.Frame(Step))
        {
            // RemoveEmptyEntries drops repeated spaces. A blank line gives an empty array, so
            // word[0] throws, and the catch below reports it.
            string[] word = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            try
            {
                Command(word);
            }
            catch (Exception e)
            {
                // A missing word, a bad number or an unknown key is only reported, and the next
                // line is still read.
                Console.WriteLine("Cannot run '" + line + "': " + e.Message);
            }
        }
    }

    static void Command(string[] word)
    {
        switch (word[0])
        {
            case "wait":
                // For example, "wait 1" runs 1 / 0.02 = 50 frames, and "wait 0.9" runs 45, each
                // followed by Run's own frame. The invariant culture makes "0.9" parse with a dot
                // in every locale. A value under 0.01 adds no frames.
                for (int i = (int)Math.Round(double.Parse(word[1], CultureInfo.InvariantCulture) / Step); i > 0; i--) Engine.Frame(Step);
                break;
            case "key":
                // Parsing ignores case, so "key a" works. The key counts as down only in the next
                // frame, which then clears it.
                Input.Press(Enum.Parse<KeyCode>(word[1], true));
                break;
            case "send":
                GameObject target = GameObject.Find(word[1]);
                if (target == null) Console.WriteLine("No active object " + word[1]);
                else target.SendMessage(word[2], word.Length > 3 ? word[3] : null);
                break;
            case "load":
                SceneManager.LoadScene(word[1]);
                break;
            case "show":
                // Only active roots are listed, because FindObjectsOfType skips inactive objects.
                foreach (GameObject o in UnityEngine.Object.FindObjectsOfType<GameObject>()) if (o.transform.parent == null) Show(o.transform, "");
                break;
            case "quit":
                Application.Quit();
                break;
            default:
                Console.WriteLine("Unknown command " + word[0]);
                break;
        }
    }

    static void Show(Transform t, string indent)
    {
        Image image = t.GetComponent<Image>();
        // The sprite's name is added in brackets, as in "btn-confrim [btn-video]".
        Console.WriteLine(indent + t.gameObject.name + (image == null || image.sprite == null ? "" : " [" + image.sprite.name + "]"));
        // Each level indents by two more spaces. An inactive child and everything under it is left
        // out.
        for (int i = 0; i < t.childCount; i++) if (t.GetChild(i).gameObject.activeSelf) Show(t.GetChild(i), indent + "  ");
    }
}
