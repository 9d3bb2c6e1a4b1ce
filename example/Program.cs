// The start: plays the host's part (the scene files and the editor's wiring) and reads one typed
// command a line: key NAME [frames], wait FRAMES, click OBJECTNAME, look, quit.
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public static class Program
{
    public static void Main()
    {
        Scenes.Register();
        SceneManager.LoadScene("Start");
        Host.Step(2);
        string line;
        while (!Application.quitRequested && (line = Console.ReadLine()) != null)
        {
            string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
            if (words.Length == 0)
                continue;
            string rest = string.Join(" ", words.Skip(1));
            switch (words[0])
            {
                case "key":
                    Key(words.Skip(1).ToArray());
                    break;
                case "wait":
                    Host.Step(int.Parse(rest));
                    break;
                case "click":
                    Host.Step();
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
                    Console.WriteLine("Commands: key NAME [frames], wait FRAMES, click OBJECTNAME, look, quit");
                    break;
            }
        }
    }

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
        Input.SetKey(name, true);
        Host.Step(frames);
        Input.SetKey(name, false);
        Host.Step();
    }

    static bool IsKey(string name)
    {
        try
        {
            Input.ToKeyCode(name);
            return true;
        }
        catch (ArgumentException)
        {
            return false;
        }
    }

    static void Look()
    {
        Console.WriteLine("Scene: " + SceneManager.GetActiveScene().name);
        foreach (GameObject go in Host.SceneObjects())
        {
            if (!go.activeInHierarchy)
                continue;
            Text text = go.GetComponent<Text>();
            Selectable selectable = go.GetComponent<Selectable>();
            if (text != null && text.text != "" && text.color.a > 0f)
                Console.WriteLine("  " + Path(go.transform) + ": " + text.text);
            else if (selectable is Slider slider)
                Console.WriteLine("  " + Path(go.transform) + ": " + slider.value.ToString("0.00"));
        }
        if (Manager.player != null)
        {
            Vector3 p = Manager.player.transform.position;
            Console.WriteLine("Player at (" + p.x.ToString("0.0") + ", " + p.y.ToString("0.0") + "), health " + Manager.player.GetComponent<Health>().health
                + ", weapon " + Manager.playerWeapon.playerShooter.weaponInHands.weaponName);
        }
    }

    static string Path(Transform t)
    {
        return t.parent == null ? t.name : Path(t.parent) + "/" + t.name;
    }
}
