// Stand-in for the Unity engine: the base of every engine object, with deferred Destroy and
// Instantiate, which clones a whole hierarchy and remaps references that point inside it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.CompilerServices;

namespace UnityEngine
{
    public class Object
    {
        static int nextId = 1;
        int id = nextId++;
        internal bool destroyed;
        string objectName;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return id;
        }

        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = ReferenceEquals(a, null) || a.destroyed;
            bool bNull = ReferenceEquals(b, null) || b.destroyed;
            if (aNull || bNull)
                return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public static implicit operator bool(Object o)
        {
            return o != null;
        }

        public static void Destroy(Object obj)
        {
            Destroy(obj, 0f);
        }

        public static void Destroy(Object obj, float t)
        {
            if (obj != null)
                Host.ScheduleDestroy(obj, t);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (obj != null)
                Host.DestroyNow(obj);
        }

        public static void DontDestroyOnLoad(Object target)
        {
            GameObject go = target as GameObject ?? (target as Component)?.gameObject;
            if (go != null)
                go.transform.root.gameObject.keptOnLoad = true;
        }

        public static T FindObjectOfType<T>() where T : Object
        {
            T[] all = FindObjectsOfType<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public static T[] FindObjectsOfType<T>() where T : Object
        {
            List<T> found = new List<T>();
            foreach (GameObject go in Host.SceneObjects())
            {
                if (!go.activeInHierarchy)
                    continue;
                if (go is T t)
                    found.Add(t);
                foreach (Component c in go.components)
                    if (c is T tc)
                        found.Add(tc);
            }
            return found.ToArray();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            return (T)Clone(original, null, false, null, null);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            return (T)Clone(original, null, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, position, rotation);
        }

        public static T Instantiate<T>(T original, Transform parent) where T : Object
        {
            return (T)Clone(original, parent, false, null, null);
        }

        public static T Instantiate<T>(T original, Transform parent, bool instantiateInWorldSpace) where T : Object
        {
            return (T)Clone(original, parent, instantiateInWorldSpace, null, null);
        }

        static Object Clone(Object original, Transform parent, bool worldStays, Vector3? position, Quaternion? rotation)
        {
            if (original == null)
                throw new ArgumentException("The Object you want to instantiate is null.");
            GameObject source = original as GameObject ?? (original as Component)?.gameObject;
            // Instantiate of any Object that is neither a GameObject nor a Component, such as a
            // ScriptableObject or a Material, returns the same instance, because CloneValue hands
            // back every Object unchanged; Unity's Instantiate returns a new copy.
            if (source == null)
                return (Object)CloneValue(original, new Dictionary<object, object>());

            Dictionary<object, object> map = new Dictionary<object, object>(ReferenceEqualityComparer.Instance);
            List<GameObject> created = new List<GameObject>();
            Transform srcRoot = source.transform;
            foreach (Transform t in srcRoot.SelfAndDescendants())
            {
                GameObject copy = new GameObject(t.gameObject, map);
                created.Add(copy);
            }
            foreach (GameObject copy in created)
                foreach (Component c in copy.components)
                    RemapFields(c, map);
            GameObject root = created[0];
            root.name = source.name + "(Clone)";
            Transform rootT = root.transform;
            rootT.parentTransform = null;
            Vector3 worldPos = position ?? srcRoot.position;
            Quaternion worldRot = rotation ?? srcRoot.rotation;
            if (parent != null)
            {
                rootT.parentTransform = parent;
                parent.children.Add(rootT);
                if (position.HasValue || worldStays)
                {
                    rootT.position = worldPos;
                    rootT.rotation = worldRot;
                }
            }
            else
            {
                rootT.localPosition = worldPos;
                rootT.localRotation = worldRot;
            }
            foreach (GameObject copy in created)
                Host.Register(copy);
            Host.RefreshActivation(root);
            return original is GameObject ? root : (Object)map[original];
        }

        static readonly Dictionary<Type, FieldInfo[]> fieldCache = new Dictionary<Type, FieldInfo[]>();

        internal static FieldInfo[] Fields(Type type)
        {
            if (fieldCache.TryGetValue(type, out FieldInfo[] fields))
                return fields;
            List<FieldInfo> list = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(object); t = t.BaseType)
                list.AddRange(t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly));
            fields = list.ToArray();
            fieldCache[type] = fields;
            return fields;
        }

        internal static Component CopyComponent(Component src, GameObject owner, Dictionary<object, object> map)
        {
            // No constructor or field initializer runs on the copy, and values Unity does not
            // serialize, such as a Dictionary or a readonly field, stay shared with the original's
            // object; Unity builds a fresh instance, so those fields get their initial values
            // there.
            Component copy = (Component)RuntimeHelpers.GetUninitializedObject(src.GetType());
            foreach (FieldInfo f in Fields(src.GetType()))
                f.SetValue(copy, f.GetValue(src));
            copy.id = nextId++;
            copy.destroyed = false;
            copy.ResetState(owner);
            map[src] = copy;
            return copy;
        }

        static void RemapFields(object target, Dictionary<object, object> map)
        {
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                if (f.FieldType.IsPrimitive || f.FieldType.IsEnum || f.FieldType == typeof(string) || f.IsInitOnly)
                    continue;
                if (typeof(Delegate).IsAssignableFrom(f.FieldType))
                    continue;
                object value = f.GetValue(target);
                if (value != null)
                    f.SetValue(target, CloneValue(value, map));
            }
        }

        // Unity copies serialized data by value: arrays, lists and [Serializable] classes are new
        // copies, references to engine objects inside the cloned hierarchy point at the clone.
        static object CloneValue(object value, Dictionary<object, object> map)
        {
            if (value == null || value is string || value.GetType().IsPrimitive || value.GetType().IsEnum)
                return value;
            if (map.TryGetValue(value, out object mapped))
                return mapped;
            if (value is Object)
                return value;
            Type type = value.GetType();
            if (type.IsArray)
            {
                Array src = (Array)value;
                Array copy = Array.CreateInstance(type.GetElementType(), src.Length);
                for (int i = 0; i < src.Length; i++)
                    copy.SetValue(CloneValue(src.GetValue(i), map), i);
                return copy;
            }
            if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
            {
                IList src = (IList)value;
                IList copy = (IList)Activator.CreateInstance(type);
                foreach (object item in src)
                    copy.Add(CloneValue(item, map));
                return copy;
            }
            // Only [Serializable] reference types in the global namespace are deep-copied, so one
            // declared inside a namespace stays shared with the original; Unity copies such a
            // class too.
            if (type.IsDefined(typeof(SerializableAttribute), false) && !type.IsValueType && type.Namespace == null)
            {
                object copy = RuntimeHelpers.GetUninitializedObject(type);
                foreach (FieldInfo f in Fields(type))
                    f.SetValue(copy, f.GetValue(value));
                map[value] = copy;
                RemapFields(copy, map);
                return copy;
            }
            return value;
        }
    }
}
