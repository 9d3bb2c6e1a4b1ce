// The start: plays the host's part (the scene files and the editor's wiring) and reads one typed
// command a line: key NAME[+NAME] [frames], wait FRAMES, click OBJECTNAME, look, quit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    /// <summary>
    /// Register must run before LoadScene because it fills Host.sceneBuilders, including the
    /// builder for Start; two host steps follow before the first command is read.
    /// </summary>
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Start");
        Host.Step(2);
        string line;
        // The loop ends on a quit request, at the end of input when ReadLine returns null, or on
        // the quit command.
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            // Empty entries are dropped, so repeated spaces don't form words and a blank line is
            // skipped.
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            // The words after the command are joined with single spaces, so an object name with
            // spaces reaches click whole.
            string rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "key":
                    Key(words.Skip(1).ToArray());
                    break;
                case "wait":
                    // The count must be an integer; int.Parse throws on anything else, including
                    // an empty string.
                    Host.Step(int.Parse(rest));
                    break;
                case "click":
                    Host.Step();
                    // GameObject.Find matches active objects only, so a button on a hidden panel
                    // is reported as missing; Selectable covers buttons, toggles and sliders.
                    GameObject target = GameObject.Find(rest);
                    if (target == null || target.GetComponent<Selectable>() == null)
                        Console.WriteLine("No button named " + rest);
                    else
                        target.GetComponent<Selectable>().Click();
                    Host.Step();
                    break;
                case "look":
                    Look();
                    break;
                case "quit":
                    return;
                default:
                    Console.WriteLine("Commands: key NAME[+NAME] [frames], wait FRAMES, click OBJECTNAME, look, quit");
                    break;
            }
        }
    }

    /// <summary>
    /// A trailing number counts as the frame count only when the words before it form a valid key:
    /// key W+L 5 holds W and L for 5 steps, while key 1 holds the key 1 for 1 step.
    /// </summary>
    static void Key(string[] words)
    {
        int frames = 1;
        string name = string.Join(" ", words);
        if (words.Length > 1 && int.TryParse(words[words.Length - 1], out int n) && IsKey(string.Join(" ", words.Take(words.Length - 1))))
        {
            frames = n;
            name = string.Join(" ", words.Take(words.Length - 1));
        }
        if (!IsKey(name))
        {
            Console.WriteLine("Unknown key " + name);
            return;
        }
        // Keys joined by + are held together, e.g. W+L to fire upwards.
        foreach (string key in name.Split('+'))
            Input.SetKey(key, true);
        Host.Step(frames);
        foreach (string key in name.Split('+'))
            Input.SetKey(key, false);
        // One more step runs after the release.
        Host.Step();
    }

    static bool IsKey(string name)
    {
        // The name is a key only if every part between + signs converts; the first
        // ArgumentException returns false.
        try
        {
            foreach (string key in name.Split('+'))
                Input.ToKeyCode(key);
            return true;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    /// <summary>
    /// Prints the active scene, then each active object's visible text, slider value or toggle
    /// state under its path from the root.
    /// </summary>
    static void Look()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in Host.SceneObjects())
        {
            if (!go.activeInHierarchy)
                continue;
            Text text = go.GetComponent<Text>();
            Selectable selectable = go.GetComponent<Selectable>();
            // An outline copy repeats its parent's text, so only the parent is printed.
            Text outlined = go.transform.parent != null ? go.transform.parent.GetComponent<Text>() : null;
            // Empty text and text with alpha 0 are skipped.
            if (text != null && text.text != "" && text.color.a > 0f && (outlined == null || outlined.text != text.text))
                Console.WriteLine("  " + Path(go.transform) + ": " + text.text);
            else if (selectable is Slider slider)
                Console.WriteLine("  " + Path(go.transform) + ": " + slider.value.ToString("0.00"));
            else if (selectable is Toggle toggle)
                Console.WriteLine("  " + Path(go.transform) + ": " + (toggle.isOn ? "on" : "off"));
        }
        // Manager.player is null outside a level, so player details print only there; the
        // null-conditional chain prints an empty weapon name and level when any link is missing.
        if (Manager.player != null)
        {
            Console.WriteLine("Player at " + At(Manager.player.transform) + ", health " + Manager.player.GetComponent<Health>().health
                + ", weapon " + Manager.playerWeapon?.playerShooter?.weaponInHands?.weaponName + " level " + Manager.playerWeapon?.playerShooter?.weaponLevel);
            // The rest of what the camera shows: enemies, boxes, pickups, shots.
            Console.WriteLine("Camera at " + At(Camera.main.transform));
            // Renderer.isVisible is true when any camera renders it; everything under the player's
            // root is left out.
            foreach (Renderer seen in UnityEngine.Object.FindObjectsOfType<Renderer>())
                if (seen.isVisible && seen.enabled && seen.transform.root.gameObject != Manager.player)
                    Console.WriteLine("  in view: " + seen.name + " at " + At(seen.transform));
        }
    }

    static string At(Transform t)
    {
        return "(" + t.position.x.ToString("0.0") + ", " + t.position.y.ToString("0.0") + ")";
    }

    /// <summary>
    /// Builds the path recursively from the root, for example Canvas/MainMenu/Start.
    /// </summary>
    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
