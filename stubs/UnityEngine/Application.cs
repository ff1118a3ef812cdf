// Stand-in for the Unity engine's Application, Time, Input, Debug, PlayerPrefs and JsonUtility.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace UnityEngine
{
    public enum RuntimePlatform { WindowsEditor, OSXEditor, LinuxPlayer, Android, IPhonePlayer }

    public enum SystemLanguage
    {
        Chinese, English, French, German, Indonesian, Italian, Japanese, Korean, Portuguese, Russian,
        Spanish, Thai, Vietnamese, ChineseSimplified, ChineseTraditional, Unknown,
    }

    public enum KeyCode { None, Escape, Return, Space }

    public static class Application
    {
        public static string version = "1.0.0";
        public static bool isPlaying { get { return true; } }
        /// <summary>
        /// The game's build is the Android one.
        /// </summary>
        public static RuntimePlatform platform { get { return RuntimePlatform.Android; } }

        public static string persistentDataPath
        {
            get
            {
                // Unlike Unity's fixed per-app folder, this path comes from the host setting, then
                // UNITY_PERSISTENT_DATA_PATH, then a BrickBreaker folder in local application
                // data. It is created on every read and can change between reads.
                string path = Host.PersistentDataPath ?? Environment.GetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH")
                    ?? Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData, Environment.SpecialFolderOption.Create), "BrickBreaker");
                Directory.CreateDirectory(path);
                return path;
            }
        }

        public static SystemLanguage systemLanguage
        {
            get
            {
                CultureInfo culture = CultureInfo.CurrentUICulture;
                // Only these thirteen language codes are told apart and every other culture gives
                // Unknown, whereas Unity reports many more languages.
                switch (culture.TwoLetterISOLanguageName)
                {
                    case "ko": return SystemLanguage.Korean;
                    case "en": return SystemLanguage.English;
                    case "ja": return SystemLanguage.Japanese;
                    case "fr": return SystemLanguage.French;
                    case "ru": return SystemLanguage.Russian;
                    case "pt": return SystemLanguage.Portuguese;
                    case "de": return SystemLanguage.German;
                    case "es": return SystemLanguage.Spanish;
                    case "th": return SystemLanguage.Thai;
                    case "it": return SystemLanguage.Italian;
                    case "id": return SystemLanguage.Indonesian;
                    case "vi": return SystemLanguage.Vietnamese;
                    case "zh": return culture.Name.Contains("Hant") || culture.Name.EndsWith("TW") || culture.Name.EndsWith("HK") ? SystemLanguage.ChineseTraditional : SystemLanguage.ChineseSimplified;
                }
                return SystemLanguage.Unknown;
            }
        }

        /// <summary>
        /// Ends the host's loop after OnApplicationQuit has gone to every script.
        /// </summary>
        public static void Quit() { Host.Quit(); }

        /// <summary>
        /// Nothing is opened: the address is recorded and printed.
        /// </summary>
        public static void OpenURL(string _url)
        {
            Host.OpenedUrls.Add(_url);
            Console.WriteLine("OpenURL " + _url);
        }
    }

    public static class Time
    {
        public static float time { get; internal set; }
        public static float deltaTime { get; internal set; }
    }

    public static class Input
    {
        public static bool GetKeyDown(KeyCode _key) { return Host.sKeysDown.Contains(_key); }
    }

    public static class Debug
    {
        public static void Log(object _message) { Console.Error.WriteLine(_message); }
        public static void LogWarning(object _message) { Console.Error.WriteLine("Warning: " + _message); }
    }

    /// <summary>
    /// Kept in PlayerPrefs.json under persistentDataPath, written on every change.
    /// </summary>
    public static class PlayerPrefs
    {
        private static JsonObject sValues;
        private static string sFile;

        private static JsonObject Values
        {
            get
            {
                string file = Path.Combine(Application.persistentDataPath, "PlayerPrefs.json");
                // The cache is reloaded from disk when persistentDataPath changes or after Forget,
                // so each path keeps its own values.
                if (sValues == null || sFile != file)
                {
                    sFile = file;
                    sValues = File.Exists(file) ? JsonNode.Parse(File.ReadAllText(file)).AsObject() : new JsonObject();
                }
                return sValues;
            }
        }

        internal static void Forget() { sValues = null; }

        private static void Set(string _key, JsonNode _value)
        {
            Values[_key] = _value;
            Save();
        }

        private static T Get<T>(string _key, T _default)
        {
            JsonNode node;
            if (!Values.TryGetPropertyValue(_key, out node) || node.GetValueKind() != JsonValue.Create(_default ?? (object)string.Empty).GetValueKind())
            {
                return _default;
            }
            return node.GetValue<T>();
        }

        public static void SetInt(string _key, int _value) { Set(_key, JsonValue.Create(_value)); }
        public static void SetString(string _key, string _value) { Set(_key, JsonValue.Create(_value)); }
        public static int GetInt(string _key, int _default = 0) { return Get(_key, _default); }
        public static string GetString(string _key, string _default = "") { return Get(_key, _default); }
        public static void Save()
        {
            string json = Values.ToJsonString();
            File.WriteAllText(sFile, json);
        }
    }

    /// <summary>
    /// Public and [SerializeField] fields of [Serializable] types; enums as numbers.
    /// </summary>
    public static class JsonUtility
    {
        public static string ToJson(object _obj) { return ToNode(_obj).ToJsonString(); }

        public static T FromJson<T>(string _json) { return (T)FromNode(JsonNode.Parse(_json), typeof(T)); }

        private static IEnumerable<FieldInfo> Fields(Type _type)
        {
            foreach (FieldInfo field in _type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic))
            {
                if (Host.IsSerialized(field) && (field.FieldType.IsSerializable || field.FieldType.IsArray || field.FieldType.IsEnum))
                {
                    yield return field;
                }
            }
        }

        private static JsonNode ToNode(object _value)
        {
            if (_value == null)
            {
                // A null object becomes JSON null here, whereas Unity's JsonUtility writes null
                // strings as empty and null serializable class fields as default objects.
                return null;
            }
            Type type = _value.GetType();
            if (type.IsEnum)
            {
                return JsonValue.Create(Convert.ToInt64(_value));
            }
            if (_value is string || type.IsPrimitive)
            {
                return JsonSerializer.SerializeToNode(_value, type);
            }
            // Any IList becomes a JSON array here, even at the top level, whereas Unity's
            // JsonUtility does not serialize a bare array or list passed to ToJson.
            if (_value is IList)
            {
                JsonArray array = new JsonArray();
                foreach (object item in (IList)_value)
                {
                    array.Add(ToNode(item));
                }
                return array;
            }
            JsonObject obj = new JsonObject();
            foreach (FieldInfo field in Fields(type))
            {
                obj[field.Name] = ToNode(field.GetValue(_value));
            }
            return obj;
        }

        private static object FromNode(JsonNode _node, Type _type)
        {
            if (_node == null)
            {
                return _type.IsValueType ? Activator.CreateInstance(_type) : null;
            }
            if (_type.IsEnum)
            {
                return Enum.ToObject(_type, _node.GetValue<long>());
            }
            if (_type == typeof(string) || _type.IsPrimitive)
            {
                return _node.Deserialize(_type);
            }
            if (_type.IsArray)
            {
                JsonArray items = _node.AsArray();
                Array array = Array.CreateInstance(_type.GetElementType(), items.Count);
                for (int i = 0; i < items.Count; ++i)
                {
                    array.SetValue(FromNode(items[i], _type.GetElementType()), i);
                }
                return array;
            }
            object obj = Activator.CreateInstance(_type, true);
            JsonObject fields = _node.AsObject();
            foreach (FieldInfo field in Fields(_type))
            {
                JsonNode value;
                if (fields.TryGetPropertyValue(field.Name, out value))
                {
                    field.SetValue(obj, FromNode(value, field.FieldType));
                }
            }
            return obj;
        }
    }
}
