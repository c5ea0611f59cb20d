// Stand-in for the Unity engine (no rendering, physics or scenes): the object model, Unity's null
// rule, Instantiate with serialized-data copies, and the serialization rules the engine applies.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        public string name;
        public HideFlags hideFlags;
        internal bool destroyed;

        public Object()
        {
            PlayerLoop.objects.Add(this);
        }

        public static implicit operator bool(Object o)
        {
            return !ReferenceEquals(o, null) && !o.destroyed;
        }

        public static bool operator ==(Object a, Object b)
        {
            bool aNull = !a, bNull = !b;
            if (aNull || bNull) return aNull && bNull;
            return ReferenceEquals(a, b);
        }

        public static bool operator !=(Object a, Object b)
        {
            return !(a == b);
        }

        public override bool Equals(object other)
        {
            return other is Object o ? this == o : other == null && !this;
        }

        public override int GetHashCode()
        {
            return base.GetHashCode();
        }

        public static T Instantiate<T>(T original) where T : Object
        {
            if (original is ScriptableObject)
            {
                var copy = (T)Activator.CreateInstance(original.GetType(), true);
                Serialization.CopyFields(original, copy, null);
                Serialization.FillEmpty(copy);
                return copy;
            }
            GameObject source = original is Component c ? c.gameObject : (GameObject)(Object)original;
            var map = new Dictionary<Object, Object>();
            GameObject clone = GameObject.CloneTree(source, map);
            clone.Activate();
            return (T)map[original];
        }

        public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
        {
            T copy = Instantiate(original);
            Transform t = copy is Component c ? c.transform : ((GameObject)(Object)copy).transform;
            t.position = position;
            t.rotation = rotation;
            return copy;
        }

        /// <summary>
        /// The object is destroyed at once here, unlike Unity, which waits until the end of the
        /// current frame.
        /// </summary>
        public static void Destroy(Object obj)
        {
            DestroyImmediate(obj);
        }

        /// <summary>A destroyed GameObject takes its children and components with it.</summary>
        public static void DestroyImmediate(Object obj)
        {
            if (!obj) return;
            if (obj is GameObject go) go.DestroyTree();
            else if (obj is Component comp) comp.gameObject.RemoveComponent(comp);
            else obj.destroyed = true;
        }

        /// <summary>There are no scene loads here, so every object already outlasts them.</summary>
        public static void DontDestroyOnLoad(Object target)
        {
        }

        public static Object FindObjectOfType(Type type)
        {
            return FindObjectsOfType(type).FirstOrDefault();
        }

        public static Object[] FindObjectsOfType(Type type)
        {
            return PlayerLoop.objects.Where(o => o && type.IsInstanceOfType(o)
                && (!(o is Component c) || c.gameObject.activeInHierarchy)).ToArray();
        }
    }

    public class ScriptableObject : Object
    {
        public static T CreateInstance<T>() where T : ScriptableObject
        {
            return (T)CreateInstance(typeof(T));
        }

        /// <summary>
        /// Only empty serialized fields are filled in this stub; Unity also calls Awake and
        /// OnEnable on the new instance.
        /// </summary>
        public static ScriptableObject CreateInstance(Type type)
        {
            var obj = (ScriptableObject)Activator.CreateInstance(type, true);
            Serialization.FillEmpty(obj);
            return obj;
        }
    }

    public static class Resources
    {
        /// <summary>Every live object of the type, hidden ones included.</summary>
        public static T[] FindObjectsOfTypeAll<T>() where T : Object
        {
            return PlayerLoop.objects.OfType<T>().Where(o => o).ToArray();
        }
    }

    [Flags]
    public enum HideFlags
    {
        None = 0, HideInHierarchy = 1, HideInInspector = 2, DontSaveInEditor = 4, NotEditable = 8,
        DontSaveInBuild = 16, DontUnloadUnusedAsset = 32, DontSave = 52, HideAndDontSave = 61
    }

    [AttributeUsage(AttributeTargets.Class)]
    public class CreateAssetMenuAttribute : Attribute
    {
        public string fileName;
        public string menuName;
        public int order;
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class HeaderAttribute : Attribute
    {
        /// <summary>
        /// The header text is dropped in this stub; Unity's attribute keeps it in a header field.
        /// </summary>
        public HeaderAttribute(string header)
        {
        }
    }

    [AttributeUsage(AttributeTargets.Field)]
    public class SerializeField : Attribute
    {
    }

    /// <summary>The engine's rules for serialized fields, shared by Instantiate, CreateInstance and JsonUtility.</summary>
    internal static class Serialization
    {
        public static IEnumerable<FieldInfo> Fields(Type type)
        {
            var fields = new List<FieldInfo>();
            for (Type t = type; t != null && t != typeof(Object) && t != typeof(object); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (f.IsDefined(typeof(NonSerializedAttribute)) || f.IsInitOnly || !IsSerializable(f.FieldType)) continue;
                    if (f.IsPublic || f.IsDefined(typeof(SerializeField))) fields.Add(f);
                }
            }
            return fields;
        }

        static bool IsSerializable(Type t)
        {
            // Arrays and lists of arrays or lists pass this check, unlike Unity, which does not
            // serialize a field whose element type is itself an array or a list.
            if (t.IsArray) return IsSerializable(t.GetElementType());
            if (IsList(t)) return IsSerializable(t.GetGenericArguments()[0]);
            return t.IsPrimitive || t.IsEnum || t == typeof(string) || typeof(Object).IsAssignableFrom(t)
                || (t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Delegate).IsAssignableFrom(t) && !t.IsInterface
                    && !(t.Namespace ?? "").StartsWith("System"));
        }

        public static bool IsSerializableClass(Type t)
        {
            return t.IsClass && t.IsDefined(typeof(SerializableAttribute), false) && !typeof(Object).IsAssignableFrom(t) && t != typeof(string)
                && !typeof(Delegate).IsAssignableFrom(t);
        }

        public static bool IsList(Type t)
        {
            return t.IsGenericType && t.GetGenericTypeDefinition() == typeof(List<>);
        }

        /// <summary>Null arrays, lists, strings and serializable classes become empty ones, as the engine does.</summary>
        public static void FillEmpty(object target, int depth = 0)
        {
            if (depth > 7) return;
            foreach (FieldInfo f in Fields(target.GetType()))
            {
                Type t = f.FieldType;
                object value = f.GetValue(target);
                if (value == null)
                {
                    if (t.IsArray) value = Array.CreateInstance(t.GetElementType(), 0);
                    else if (t == typeof(string)) value = "";
                    else if (IsList(t) || IsSerializableClass(t)) value = Activator.CreateInstance(t, true);
                    else continue;
                    f.SetValue(target, value);
                }
                if (IsSerializableClass(t) && !IsList(t)) FillEmpty(value, depth + 1);
            }
        }

        public static void CopyFields(object from, object to, Dictionary<Object, Object> map)
        {
            foreach (FieldInfo f in Fields(from.GetType()))
            {
                f.SetValue(to, CopyValue(f.GetValue(from), map));
            }
        }

        /// <summary>Serialized data is copied deep; engine objects are shared, or remapped to their copies.</summary>
        static object CopyValue(object value, Dictionary<Object, Object> map)
        {
            if (value == null) return null;
            Type t = value.GetType();
            if (value is Object o) return map != null && map.TryGetValue(o, out Object copy) ? copy : o;
            if (t.IsArray)
            {
                var source = (Array)value;
                var array = Array.CreateInstance(t.GetElementType(), source.Length);
                for (int i = 0; i < source.Length; i++) array.SetValue(CopyValue(source.GetValue(i), map), i);
                return array;
            }
            if (IsList(t))
            {
                var list = (IList)Activator.CreateInstance(t);
                foreach (object item in (IList)value) list.Add(CopyValue(item, map));
                return list;
            }
            if (IsSerializableClass(t))
            {
                object copy = Activator.CreateInstance(t, true);
                CopyFields(value, copy, map);
                return copy;
            }
            return value;
        }
    }
}
