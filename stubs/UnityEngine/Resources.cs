// Stand-in for the Unity engine's Resources: reads src/Resources as copied beside the binaries. A prefab is
// a small text placeholder (*.prefab) naming what its root carries, from which a blank prefab is built.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
    public class TextAsset : Object
    {
        public string text { get; internal set; }
    }

    public static class Resources
    {
        private static readonly Dictionary<string, GameObject> sPrefabs = new Dictionary<string, GameObject>();

        public static T Load<T>(string _path) where T : Object { return Load(_path, typeof(T)) as T; }

        /// <summary>
        /// Null when no file is at the path (with any extension).
        /// </summary>
        public static Object Load(string _path, Type _type)
        {
            string dir = Path.Combine(Host.ResourcesPath, Path.GetDirectoryName(_path) ?? string.Empty);
            // The first file by ordinal name is taken whatever the requested type, unlike Unity,
            // which picks the asset that matches the type when several share a name.
            string file = Directory.Exists(dir) ? Directory.GetFiles(dir, Path.GetFileName(_path) + ".*").OrderBy(_f => _f, StringComparer.Ordinal).FirstOrDefault() : null;
            if (file == null)
            {
                return null;
            }
            string name = Path.GetFileNameWithoutExtension(file);
            if (_type == typeof(GameObject))
            {
                GameObject prefab;
                if (!sPrefabs.TryGetValue(file, out prefab) || prefab.mDestroyed)
                {
                    prefab = sPrefabs[file] = BuildPrefab(name, File.ReadAllLines(file));
                }
                return prefab;
            }
            if (_type == typeof(TextAsset))
            {
                return new TextAsset { name = name, text = File.ReadAllText(file) };
            }
            if (_type == typeof(Sprite) || _type == typeof(AudioClip) || _type == typeof(Font))
            {
                // Such an asset carries only its name here, unlike Unity, whose loaded sprites,
                // clips and fonts hold the file's data.
                Object asset = (Object)Activator.CreateInstance(_type, true);
                asset.name = name;
                return asset;
            }
            return null;
        }

        /// <summary>
        /// Does nothing here, unlike Unity, which frees the asset's memory.
        /// </summary>
        public static void UnloadAsset(Object _asset) { }

        #region Placeholders

        /// <summary>
        /// Lines: a component type name; "tag NAME"; "layer N"; "FIELD N" (that serialized array's length),
        /// "FIELD N hidden" (the same, its placeholders inactive); "FIELD Prefabs/..." (that field refers to
        /// another prefab); "... under OTHER" (that field's placeholder goes under the placeholder named
        /// OTHER, element i of an array under OTHER + i).
        /// </summary>
        private static GameObject BuildPrefab(string _name, string[] _lines)
        {
            bool bWasBuilding = Host.sBuildingAsset;
            Host.sBuildingAsset = true;
            try
            {
                GameObject root = new GameObject(_name);
                Dictionary<string, string> fields = new Dictionary<string, string>();
                foreach (string line in _lines)
                {
                    string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
                    if (words.Length == 1)
                    {
                        root.AddComponent(FindType(words[0]));
                    }
                    else if (words.Length == 2 && words[0] == "tag")
                    {
                        root.tag = words[1];
                    }
                    else if (words.Length == 2 && words[0] == "layer")
                    {
                        root.layer = int.Parse(words[1]);
                    }
                    else if (words.Length >= 2)
                    {
                        fields[words[0]] = string.Join(" ", words, 1, words.Length - 1);
                    }
                }
                Fill(root, fields);
                return root;
            }
            finally
            {
                Host.sBuildingAsset = bWasBuilding;
            }
        }

        /// <summary>
        /// Every serialized reference left null gets a blank placeholder: a child carrying the object or
        /// component, a blank Sprite, or the prefab the placeholder names.
        /// </summary>
        private static void Fill(GameObject _obj, Dictionary<string, string> _fields)
        {
            foreach (Component component in _obj.mComponents.ToArray())
            {
                if (component.GetType().Assembly == typeof(Host).Assembly)
                {
                    continue;
                }
                for (Type type = component.GetType(); type != typeof(MonoBehaviour); type = type.BaseType)
                {
                    foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                    {
                        if (!Host.IsSerialized(field) || field.GetValue(component) != null)
                        {
                            continue;
                        }
                        string spec;
                        _fields.TryGetValue(field.Name, out spec);
                        string[] words = (spec ?? "1").Split(' ');
                        if (field.FieldType.IsArray)
                        {
                            Type element = field.FieldType.GetElementType();
                            Array array = Array.CreateInstance(element, int.Parse(words[0]));
                            for (int i = 0; i < array.Length; ++i)
                            {
                                object blank = Blank(Under(_obj, words, i.ToString()), field.Name + i, element, null);
                                if (words.Length > 1 && words[1] == "hidden")
                                {
                                    ((blank as Component)?.gameObject ?? blank as GameObject)?.SetActive(false);
                                }
                                array.SetValue(blank, i);
                            }
                            field.SetValue(component, array);
                        }
                        else
                        {
                            field.SetValue(component, Blank(Under(_obj, words, string.Empty), field.Name, field.FieldType, spec));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// The placeholder that "under OTHER" names (OTHER + the element's index), else the prefab's root.
        /// </summary>
        private static GameObject Under(GameObject _obj, string[] _words, string _index)
        {
            int nAt = Array.IndexOf(_words, "under");
            return nAt < 0 ? _obj : _obj.transform.Find(_words[nAt + 1] + _index).gameObject;
        }

        private static object Blank(GameObject _parent, string _name, Type _type, string _prefab)
        {
            if (_prefab != null && _prefab.Contains("/"))
            {
                Object prefab = Load(_prefab, typeof(GameObject));
                return _type == typeof(GameObject) ? prefab : ((GameObject)prefab).GetComponent(_type);
            }
            if (_type == typeof(Sprite))
            {
                return new Sprite { name = _name };
            }
            if (_type != typeof(GameObject) && !typeof(Component).IsAssignableFrom(_type))
            {
                return null;
            }
            GameObject child = new GameObject(_name);
            child.transform.SetParent(_parent.transform, false);
            if (_type == typeof(GameObject))
            {
                // A blank UI element, as buttons and marks are.
                child.AddComponent<UI.Image>();
                return child;
            }
            if (typeof(Transform).IsAssignableFrom(_type))
            {
                return child.transform;
            }
            Component component = child.AddComponent(_type);
            Fill(child, new Dictionary<string, string>());
            return component;
        }

        private static Type FindType(string _name)
        {
            foreach (Assembly assembly in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type[] types;
                try
                {
                    types = assembly.GetTypes();
                }
                catch (ReflectionTypeLoadException e)
                {
                    types = e.Types.Where(_t => _t != null).ToArray();
                }
                Type type = types.FirstOrDefault(_t => (_t.Name == _name || _t.FullName == _name) && typeof(Component).IsAssignableFrom(_t));
                if (type != null)
                {
                    return type;
                }
            }
            throw new ArgumentException("No component type " + _name);
        }

        #endregion
    }
}
