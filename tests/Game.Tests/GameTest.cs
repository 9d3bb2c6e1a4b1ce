using System;
using System.IO;
using System.Reflection;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// Every test starts a fresh engine with the game's data folder copied to a temporary one, so
// Options.ini and Music/ written by a test stay there.
public abstract class GameTest : IDisposable
{
    protected readonly string dataPath = Path.Combine(Path.GetTempPath(), "game-test-" + Guid.NewGuid().ToString("N"));

    protected GameTest()
    {
        Host.Reset();
        // A new run of the program: the game's static state starts empty.
        foreach (Type type in typeof(Manager).Assembly.GetTypes())
            foreach (FieldInfo field in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
                if (!field.IsLiteral && !field.IsInitOnly && !type.IsGenericTypeDefinition)
                    field.SetValue(null, field.FieldType.IsValueType ? Activator.CreateInstance(field.FieldType) : null);
        Directory.CreateDirectory(Path.Combine(dataPath, "Resources"));
        foreach (string file in Directory.GetFiles(Path.Combine(AppContext.BaseDirectory, "Resources")))
            File.Copy(file, Path.Combine(dataPath, "Resources", Path.GetFileName(file)));
        Application.dataPath = dataPath;
        Application.quitRequested = false;
        Scenes.Register();
    }

    public void Dispose()
    {
        Host.Reset();
        Directory.Delete(dataPath, true);
    }

    // A player for the enemies to find (tag "Player", a body that does not fall, Health and the
    // HealthChild that bullets hit) and the main camera looking at it; call inside Host.Build.
    protected static Health Player(Vector3 position, int health = 100)
    {
        GameObject player = Scenes.Make("Player", null, typeof(Rigidbody2D), typeof(BoxCollider2D), typeof(Health), typeof(HealthChild));
        player.tag = "Player";
        player.transform.position = position;
        player.GetComponent<Rigidbody2D>().gravityScale = 0f;
        player.GetComponent<Health>().health = player.GetComponent<Health>().healthMax = health;
        player.GetComponent<HealthChild>().health = player.GetComponent<Health>();
        Manager.player = player;
        GameObject camera = Scenes.Make("Camera", null, typeof(Camera));
        camera.tag = "MainCamera";
        camera.transform.position = new Vector3(position.x, position.y, -10f);
        camera.GetComponent<Camera>().orthographicSize = 5f;
        return player.GetComponent<Health>();
    }

    protected static void Load(string scene, int frames = 2)
    {
        SceneManager.LoadScene(scene);
        Host.Step(frames);
    }

    protected static void Click(string name)
    {
        GameObject.Find(name).GetComponent<Selectable>().Click();
        Host.Step();
    }

    protected static void Press(string key, int frames = 1)
    {
        Input.SetKey(key, true);
        Host.Step(frames);
        Input.SetKey(key, false);
        Host.Step(2);
    }

    protected static string TextOf(string path)
    {
        return GameObject.Find(path).GetComponentInChildren<Text>().text;
    }
}
