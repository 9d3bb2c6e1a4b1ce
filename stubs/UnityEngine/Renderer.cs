// Stand-in for the Unity engine: renderers (Renderer, SpriteRenderer), sprites, materials and
// shaders. Nothing is drawn; each frame a renderer's bounds are checked against Camera.main's view.
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Renderer : Component
    {
        bool visible;
        internal bool localBoundsSet;
        Bounds ownLocalBounds;
        Material shared;
        bool ownsMaterial;

        public bool enabled { get; set; } = true;
        public int sortingOrder { get; set; }

        internal override void ResetState(GameObject owner)
        {
            base.ResetState(owner);
            visible = false;
            ownsMaterial = false;
        }

        public bool isVisible
        {
            get { return visible; }
        }

        public Material sharedMaterial
        {
            get
            {
                if (shared == null)
                    shared = new Material(Shader.Find(DefaultShader)) { name = DefaultMaterial };
                return shared;
            }
            set
            {
                shared = value;
                ownsMaterial = false;
            }
        }

        // Reading material gives the renderer its own copy of the shared material, once.
        public Material material
        {
            get
            {
                if (!ownsMaterial)
                {
                    Material source = sharedMaterial;
                    shared = new Material(source) { name = source.name + " (Instance)" };
                    ownsMaterial = true;
                }
                return shared;
            }
            set { sharedMaterial = value; }
        }

        internal virtual string DefaultShader
        {
            get { return "Standard"; }
        }

        internal virtual string DefaultMaterial
        {
            get { return "Default-Material"; }
        }

        // The bounds in the object's own space: 1x1 unless a sprite gives a size or the host sets them.
        public Bounds localBounds
        {
            get { return localBoundsSet ? ownLocalBounds : DefaultLocalBounds(); }
            set
            {
                ownLocalBounds = value;
                localBoundsSet = true;
            }
        }

        internal virtual Bounds DefaultLocalBounds()
        {
            return new Bounds(new Vector3(0f, 0f, 0f), new Vector3(1f, 1f, 0f));
        }

        public virtual Bounds bounds
        {
            get
            {
                // Only the four corners at the centre's depth are transformed, so any z extent of
                // localBounds is dropped. Unity's world bounds enclose the whole transformed box.
                Bounds local = localBounds;
                Vector3 c = local.center, e = local.extents;
                Vector3 min = transform.TransformPoint(new Vector3(c.x - e.x, c.y - e.y, c.z));
                Vector3 max = min;
                Encapsulate(ref min, ref max, transform.TransformPoint(new Vector3(c.x + e.x, c.y - e.y, c.z)));
                Encapsulate(ref min, ref max, transform.TransformPoint(new Vector3(c.x - e.x, c.y + e.y, c.z)));
                Encapsulate(ref min, ref max, transform.TransformPoint(new Vector3(c.x + e.x, c.y + e.y, c.z)));
                return FromMinMax(min, max);
            }
        }

        internal static void Encapsulate(ref Vector3 min, ref Vector3 max, Vector3 p)
        {
            min = new Vector3(Math.Min(min.x, p.x), Math.Min(min.y, p.y), Math.Min(min.z, p.z));
            max = new Vector3(Math.Max(max.x, p.x), Math.Max(max.y, p.y), Math.Max(max.z, p.z));
        }

        internal static Bounds FromMinMax(Vector3 min, Vector3 max)
        {
            return new Bounds((min + max) * 0.5f, max - min);
        }

        // Called by the frame loop after LateUpdate: a renderer is visible while it is enabled, on an
        // active object and its bounds overlap Camera.main's orthographic view (x and y only).
        // A change sends OnBecameVisible/OnBecameInvisible to every component of its object.
        internal static void UpdateVisibility()
        {
            Camera cam = Camera.main;
            Rect view = cam != null ? cam.WorldView() : new Rect();
            foreach (GameObject go in Host.SceneObjects())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (!(c is Renderer r) || r.destroyed)
                        continue;
                    bool active = go.activeInHierarchy;
                    bool now = active && r.enabled && cam != null && Overlaps(r.bounds, view);
                    if (now == r.visible)
                        continue;
                    r.visible = now;
                    if (!active)
                        continue;
                    foreach (Component target in go.components.ToArray())
                        if (!target.destroyed)
                            Host.Message(target, now ? "OnBecameVisible" : "OnBecameInvisible", null);
                }
            }
        }

        static bool Overlaps(Bounds b, Rect view)
        {
            Vector3 min = b.min, max = b.max;
            return min.x <= view.x + view.width && max.x >= view.x
                && min.y <= view.y + view.height && max.y >= view.y;
        }
    }

    public class SpriteRenderer : Renderer
    {
        public Sprite sprite { get; set; }
        public Color color { get; set; } = new Color(1f, 1f, 1f, 1f);
        public bool flipX { get; set; }
        public bool flipY { get; set; }
        public SpriteMaskInteraction maskInteraction { get; set; }

        internal override string DefaultShader
        {
            get { return "Sprites/Default"; }
        }

        internal override string DefaultMaterial
        {
            get { return "Sprites-Default"; }
        }

        internal override Bounds DefaultLocalBounds()
        {
            if (sprite == null)
                return base.DefaultLocalBounds();
            Bounds b = sprite.bounds;
            Vector3 c = b.center;
            b.center = new Vector3(flipX ? -c.x : c.x, flipY ? -c.y : c.y, c.z);
            return b;
        }
    }

    public enum SpriteMaskInteraction
    {
        None,
        VisibleInsideMask,
        VisibleOutsideMask
    }

    public class Sprite : Object
    {
        // A sprite of width x height world units; the pivot is a fraction of the size from the
        // bottom-left corner (0.5, 0.5 is the centre).
        public Sprite(string name, float width, float height, float pivotX = 0.5f, float pivotY = 0.5f)
        {
            // Unity's Sprite has no public constructor; sprites there come from Sprite.Create or
            // assets. In this stub the name and size are given directly.
            this.name = name;
            bounds = new Bounds(new Vector3((0.5f - pivotX) * width, (0.5f - pivotY) * height, 0f), new Vector3(width, height, 0f));
        }

        public Bounds bounds { get; }
    }

    public class Material : Object
    {
        Dictionary<int, float> floats = new Dictionary<int, float>();
        Dictionary<int, Color> colors = new Dictionary<int, Color>();
        Dictionary<int, Vector2> offsets = new Dictionary<int, Vector2>();

        public Shader shader { get; set; }
        public HideFlags hideFlags { get; set; }

        public Material(Shader shader)
        {
            this.shader = shader;
            name = shader == null ? "" : shader.name;
            colors[Shader.PropertyToID("_Color")] = new Color(1f, 1f, 1f, 1f);
        }

        public Material(Material source)
        {
            shader = source.shader;
            name = source.name;
            floats = new Dictionary<int, float>(source.floats);
            colors = new Dictionary<int, Color>(source.colors);
            offsets = new Dictionary<int, Vector2>(source.offsets);
        }

        public Color color
        {
            get { return GetColor("_Color"); }
            set { SetColor("_Color", value); }
        }

        public Vector2 mainTextureOffset
        {
            get { return GetTextureOffset("_MainTex"); }
            set { SetTextureOffset("_MainTex", value); }
        }

        public void SetFloat(string name, float value)
        {
            SetFloat(Shader.PropertyToID(name), value);
        }

        public void SetFloat(int nameID, float value)
        {
            floats[nameID] = value;
        }

        public float GetFloat(string name)
        {
            return GetFloat(Shader.PropertyToID(name));
        }

        public float GetFloat(int nameID)
        {
            return floats.TryGetValue(nameID, out float value) ? value : 0f;
        }

        public void SetColor(string name, Color value)
        {
            colors[Shader.PropertyToID(name)] = value;
        }

        public Color GetColor(string name)
        {
            return colors.TryGetValue(Shader.PropertyToID(name), out Color value) ? value : new Color(0f, 0f, 0f, 0f);
        }

        public void SetTextureOffset(string name, Vector2 value)
        {
            offsets[Shader.PropertyToID(name)] = value;
        }

        public Vector2 GetTextureOffset(string name)
        {
            return offsets.TryGetValue(Shader.PropertyToID(name), out Vector2 value) ? value : new Vector2(0f, 0f);
        }
    }

    public class Shader : Object
    {
        static readonly Dictionary<string, Shader> shaders = new Dictionary<string, Shader>();
        static readonly Dictionary<string, int> propertyIds = new Dictionary<string, int>();

        Shader(string name)
        {
            this.name = name;
        }

        public static Shader Find(string name)
        {
            // Any name yields a shader, made on first request and reused afterwards. Unity's
            // Shader.Find gives null for a shader it cannot find.
            if (!shaders.TryGetValue(name, out Shader shader))
                shaders[name] = shader = new Shader(name);
            return shader;
        }

        public static int PropertyToID(string name)
        {
            if (!propertyIds.TryGetValue(name, out int id))
                propertyIds[name] = id = propertyIds.Count + 1;
            return id;
        }
    }

    [Flags]
    public enum HideFlags
    {
        None = 0,
        DontSave = 52
    }
}
