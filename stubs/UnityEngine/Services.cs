// Stand-in for the Unity engine's data services: Debug, PlayerPrefs (a file in the persistent data
// folder), Application, JsonUtility and Social, the engine's local leaderboard platform.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text.Json;
using System.Text.Json.Nodes;
using UnityEngine.SocialPlatforms;

namespace UnityEngine
{
    public static class Debug
    {
        public static void Log(object message)
        {
            Console.WriteLine(message);
        }

        public static void LogFormat(string format, params object[] args)
        {
            Console.WriteLine(format, args);
        }
    }

    /// <summary>Kept as key=value lines in PlayerPrefs.txt in the persistent data folder.</summary>
    public static class PlayerPrefs
    {
        internal static Dictionary<string, int> values;
        static string loadedFrom;

        static string FilePath => Path.Combine(Application.persistentDataPath, "PlayerPrefs.txt");

        static Dictionary<string, int> Values
        {
            get
            {
                if (values == null || loadedFrom != FilePath)
                {
                    loadedFrom = FilePath;
                    values = File.Exists(FilePath)
                        ? File.ReadAllLines(FilePath).Select(l => l.Split('=')).ToDictionary(p => p[0], p => int.Parse(p[1]))
                        : new Dictionary<string, int>();
                }
                return values;
            }
        }

        public static int GetInt(string key, int defaultValue = 0)
        {
            return Values.TryGetValue(key, out int v) ? v : defaultValue;
        }

        /// <summary>
        /// Each call rewrites the whole file at once, while Unity keeps changes in memory until
        /// PlayerPrefs.Save or a normal quit.
        /// </summary>
        public static void SetInt(string key, int value)
        {
            Values[key] = value;
            Directory.CreateDirectory(Application.persistentDataPath);
            File.WriteAllLines(FilePath, values.Select(p => p.Key + "=" + p.Value));
        }
    }

    public enum RuntimePlatform
    {
        OSXPlayer, WindowsPlayer, LinuxPlayer, IPhonePlayer, Android, tvOS
    }

    public static class Application
    {
        static readonly string defaultDataPath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "unity-game");

        /// <summary>The save folder; a host or test may point it elsewhere.</summary>
        public static string persistentDataPath { get; set; } = defaultDataPath;

        /// <summary>This machine's platform unless a host or test sets another.</summary>
        public static RuntimePlatform platform { get; set; } = ThisPlatform();

        /// <summary>The last address OpenURL was given; nothing opens a browser here.</summary>
        public static string lastOpenedURL { get; private set; }

        public static void OpenURL(string url)
        {
            lastOpenedURL = url;
            Debug.Log("OpenURL " + url);
        }

        static RuntimePlatform ThisPlatform()
        {
            if (RuntimeInformation.IsOSPlatform(OSPlatform.Windows)) return RuntimePlatform.WindowsPlayer;
            return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXPlayer : RuntimePlatform.LinuxPlayer;
        }

        internal static void Reset()
        {
            platform = ThisPlatform();
            lastOpenedURL = null;
        }
    }

    /// <summary>Public and [SerializeField] fields: numbers, bools, strings, enums, serializable classes, arrays and lists.</summary>
    public static class JsonUtility
    {
        public static string ToJson(object obj)
        {
            return Write(obj).ToJsonString();
        }

        public static void FromJsonOverwrite(string json, object objectToOverwrite)
        {
            Read(JsonNode.Parse(json).AsObject(), objectToOverwrite);
        }

        static JsonObject Write(object obj)
        {
            var node = new JsonObject();
            foreach (FieldInfo f in Serialization.Fields(obj.GetType()))
                if (!typeof(Object).IsAssignableFrom(f.FieldType)) node[f.Name] = WriteValue(f.GetValue(obj));
            return node;
        }

        static JsonNode WriteValue(object value)
        {
            switch (value)
            {
                case null: return null;
                case Enum e: return JsonValue.Create(Convert.ToInt32(e));
                case string s: return JsonValue.Create(s);
                case IList list:
                    var array = new JsonArray();
                    foreach (object item in list) array.Add(WriteValue(item));
                    return array;
            }
            return value.GetType().IsPrimitive ? JsonSerializer.SerializeToNode(value) : Write(value);
        }

        static void Read(JsonObject node, object target)
        {
            foreach (FieldInfo f in Serialization.Fields(target.GetType()))
                if (node.TryGetPropertyValue(f.Name, out JsonNode value))
                    f.SetValue(target, ReadValue(value, f.FieldType, f.GetValue(target)));
        }

        static object ReadValue(JsonNode node, Type type, object existing)
        {
            if (node == null) return null;
            if (type.IsEnum) return Enum.ToObject(type, node.GetValue<int>());
            if (type == typeof(string) || type.IsPrimitive) return node.Deserialize(type);
            if (type.IsArray || Serialization.IsList(type))
            {
                Type element = type.IsArray ? type.GetElementType() : type.GetGenericArguments()[0];
                JsonArray items = node.AsArray();
                IList list = type.IsArray ? Array.CreateInstance(element, items.Count) : (IList)Activator.CreateInstance(type);
                for (int i = 0; i < items.Count; i++)
                {
                    object item = ReadValue(items[i], element, null);
                    if (type.IsArray) list[i] = item;
                    else list.Add(item);
                }
                return list;
            }
            object target = existing ?? Activator.CreateInstance(type, true);
            Read(node.AsObject(), target);
            return target;
        }
    }

    /// <summary>Like the engine's own local platform: sign-in succeeds and scores stay on their boards.</summary>
    public static class Social
    {
        internal static readonly Dictionary<string, List<long>> boards = new Dictionary<string, List<long>>();

        public static ILocalUser localUser { get; } = new LocalUser();

        public static void ReportScore(long score, string board, Action<bool> callback)
        {
            if (!boards.ContainsKey(board)) boards[board] = new List<long>();
            boards[board].Add(score);
            callback(true);
        }

        /// <summary>The scores reported on a board, in order.</summary>
        public static long[] Scores(string board)
        {
            return boards.TryGetValue(board, out List<long> scores) ? scores.ToArray() : new long[0];
        }

        public static void ShowLeaderboardUI()
        {
            foreach (var board in boards) Debug.Log("Leaderboard " + board.Key + ": " + string.Join(", ", board.Value));
        }

        class LocalUser : ILocalUser
        {
            public bool authenticated { get; private set; }

            public void Authenticate(Action<bool> callback)
            {
                authenticated = true;
                callback(true);
            }
        }
    }
}

namespace UnityEngine.SocialPlatforms
{
    public interface ILocalUser
    {
        bool authenticated { get; }
        void Authenticate(Action<bool> callback);
    }
}
