// Stand-in for the Unity engine: Application, Resources, TextAsset, Screen and Cursor.
using System.IO;

namespace UnityEngine
{
    public static class Application
    {
        public static string dataPath = Path.GetFullPath("data");
        public static bool quitRequested;
        public static int targetFrameRate = -1;

        public static bool isEditor
        {
            // Always false here; Unity gives true when running inside the Editor.
            get { return false; }
        }

        public static void Quit()
        {
            quitRequested = true;
            Debug.Log("Application.Quit");
        }
    }

    public class TextAsset : Object
    {
        public TextAsset() : this("")
        {
        }

        public TextAsset(string text)
        {
            this.text = text;
        }

        public string text { get; }

        public byte[] bytes
        {
            get { return System.Text.Encoding.UTF8.GetBytes(text); }
        }
    }

    public static class Resources
    {
        public static Object Load(string path)
        {
            if (Host.resources.TryGetValue(path, out Object registered))
                return registered;
            // Only .xml and .txt files become TextAssets here; Unity loads any asset type.
            foreach (string ending in new[] { ".xml", ".txt" })
            {
                string file = Path.Combine(Application.dataPath, "Resources", path + ending);
                if (File.Exists(file))
                    return new TextAsset(File.ReadAllText(file)) { name = Path.GetFileName(path) };
            }
            return null;
        }

        public static Object Load(string path, System.Type systemTypeInstance)
        {
            Object found = Load(path);
            return systemTypeInstance.IsInstanceOfType(found) ? found : null;
        }

        public static T Load<T>(string path) where T : Object
        {
            return Load(path) as T;
        }
    }

    public static class Screen
    {
        public static int width = 1920;
        public static int height = 1080;
        public static bool fullScreen = true;

        public static void SetResolution(int w, int h, bool full)
        {
            // Applied at once here; Unity applies the new resolution when the frame ends.
            width = w;
            height = h;
            fullScreen = full;
        }
    }

    public static class Cursor
    {
        public static bool visible = true;
        public static CursorLockMode lockState;
    }

    public enum CursorLockMode
    {
        None,
        Locked,
        Confined
    }
}
