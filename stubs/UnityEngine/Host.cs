// The stand-in's host (not Unity API): it plays the engine's part for the example and the tests. It keeps
// the scene, drives the life cycle and coroutines frame by frame, clones objects, presses keys, taps
// handlers and lists the active scene in place of a renderer.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Reflection;
using System.Text;

namespace UnityEngine
{
    public static class Host
    {
        public const float FRAME_SECONDS = 0.02f;

        internal static readonly List<GameObject> sRoots = new List<GameObject>();
        internal static bool sBuildingAsset;
        internal static readonly HashSet<KeyCode> sKeysDown = new HashSet<KeyCode>();

        private static readonly HashSet<KeyCode> sKeysPressed = new HashSet<KeyCode>();
        private static readonly List<Coroutine> sCoroutines = new List<Coroutine>();
        private static readonly List<KeyValuePair<Object, float>> sDestroyQueue = new List<KeyValuePair<Object, float>>();
        private static readonly Dictionary<string, MethodInfo> sMethods = new Dictionary<string, MethodInfo>();
        private static int sFrame;

        /// <summary>
        /// Where Resources.Load reads: src/Resources as copied beside the binaries.
        /// </summary>
        public static string ResourcesPath = Path.Combine(AppContext.BaseDirectory, "Resources");
        /// <summary>
        /// Application.persistentDataPath: this setting, else UNITY_PERSISTENT_DATA_PATH, else a folder of the user's.
        /// </summary>
        public static string PersistentDataPath;
        public static bool QuitRequested { get; internal set; }
        public static readonly List<string> OpenedUrls = new List<string>();
        /// <summary>
        /// Exceptions thrown by scripts; the engine logs them and plays on.
        /// </summary>
        public static readonly List<Exception> Errors = new List<Exception>();

        #region Frames

        public static void Frame()
        {
            ++sFrame;
            // Each frame advances time by exactly FRAME_SECONDS and runs FixedUpdate once, before
            // Update. In Unity, deltaTime varies, and FixedUpdate runs on its own fixed step, zero
            // or more times a frame.
            Time.time += FRAME_SECONDS;
            Time.deltaTime = FRAME_SECONDS;
            sKeysDown.Clear();
            sKeysDown.UnionWith(sKeysPressed);
            sKeysPressed.Clear();

            List<MonoBehaviour> behaviours = LiveBehaviours();
            foreach (MonoBehaviour behaviour in behaviours)
            {
                if (!behaviour.mStarted && IsRunning(behaviour))
                {
                    behaviour.mStarted = true;
                    Call(behaviour, "Start");
                }
            }
            // LateUpdate is never called here, unlike Unity, which calls it after Update every
            // frame.
            foreach (string step in new[] { "FixedUpdate", "Update" })
            {
                foreach (MonoBehaviour behaviour in behaviours)
                {
                    if (behaviour.mStarted && IsRunning(behaviour))
                    {
                        Call(behaviour, step);
                    }
                }
            }
            // Any yield other than WaitForSeconds, AsyncOperation, Coroutine or a nested
            // IEnumerator resumes on the next frame. So WaitForEndOfFrame resumes one frame later
            // than in Unity, where it resumes at the end of the same frame.
            foreach (Coroutine routine in sCoroutines.ToArray())
            {
                if (routine.mLastFrame != sFrame && IsReady(routine))
                {
                    Step(routine);
                }
            }
            FlushDestroyed();
            GoogleMobileAds.Api.BannerView.StandInRender();
        }

        public static void RunFrames(int _nFrames)
        {
            for (int i = 0; i < _nFrames && !QuitRequested; ++i)
            {
                Frame();
            }
        }

        public static void RunSeconds(float _seconds)
        {
            RunFrames((int)Math.Ceiling(_seconds / FRAME_SECONDS - 0.001f));
        }

        /// <summary>
        /// The key reads as pressed (Input.GetKeyDown) during the next frame.
        /// </summary>
        public static void PressKey(KeyCode _key) { sKeysPressed.Add(_key); }

        /// <summary>
        /// Destroys every scene object at once and forgets the frame's state: a fresh start of the engine.
        /// PlayerPrefs are read again from their file on next use.
        /// </summary>
        public static void Reset()
        {
            foreach (GameObject root in sRoots.ToArray())
            {
                DestroyNow(root);
            }
            sRoots.Clear();
            sCoroutines.Clear();
            sDestroyQueue.Clear();
            sKeysPressed.Clear();
            sKeysDown.Clear();
            OpenedUrls.Clear();
            Errors.Clear();
            QuitRequested = false;
            PlayerPrefs.Forget();
        }

        internal static void Quit()
        {
            foreach (MonoBehaviour behaviour in LiveBehaviours())
            {
                // Only OnApplicationQuit is sent and the scene is left standing. OnDisable and
                // OnDestroy do not follow, unlike a Unity player that is quitting.
                Call(behaviour, "OnApplicationQuit");
            }
            QuitRequested = true;
        }

        #endregion

        #region Taps and listing

        /// <summary>
        /// Calls a public handler on the first active object of that name (a "(Clone)" suffix may be left
        /// out; "NAME#N" picks the Nth, counted in the order DescribeScene lists them), as a button's click
        /// would. The arguments are converted to the handler's parameter types.
        /// </summary>
        public static bool Tap(string _objectName, string _method, params string[] _args)
        {
            GameObject target = FindActive(_objectName);
            if (target == null)
            {
                return false;
            }
            foreach (Component component in target.mComponents.ToArray())
            {
                MethodInfo method = component.GetType().GetMethod(_method, BindingFlags.Public | BindingFlags.Instance | BindingFlags.Static);
                if (method == null || method.GetParameters().Length != _args.Length)
                {
                    continue;
                }
                ParameterInfo[] parameters = method.GetParameters();
                object[] values = new object[_args.Length];
                for (int i = 0; i < _args.Length; ++i)
                {
                    values[i] = Convert.ChangeType(_args[i], parameters[i].ParameterType, CultureInfo.InvariantCulture);
                }
                try
                {
                    method.Invoke(method.IsStatic ? null : component, values);
                }
                catch (TargetInvocationException e)
                {
                    Report(e.InnerException);
                }
                return true;
            }
            return false;
        }

        /// <summary>
        /// The active scene as text, one object a line, indented by depth, with the text of its Text.
        /// </summary>
        public static string DescribeScene()
        {
            StringBuilder sb = new StringBuilder();
            foreach (GameObject root in sRoots.ToArray())
            {
                Describe(root, 0, sb);
            }
            return sb.ToString();
        }

        private static void Describe(GameObject _obj, int _depth, StringBuilder _sb)
        {
            if (!_obj.activeInHierarchy)
            {
                return;
            }
            _sb.Append(' ', _depth * 2).Append(_obj.name);
            UI.Text text = _obj.GetComponent<UI.Text>();
            if (text != null && !string.IsNullOrEmpty(text.text))
            {
                _sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
            }
            _sb.AppendLine();
            foreach (Transform child in _obj.transform.mChildren.ToArray())
            {
                Describe(child.gameObject, _depth + 1, _sb);
            }
        }

        internal static GameObject FindActive(string _name)
        {
            int nHash = _name.LastIndexOf('#');
            int nSkip = 0;
            if (nHash > 0 && int.TryParse(_name.Substring(nHash + 1), out nSkip))
            {
                _name = _name.Substring(0, nHash);
                --nSkip;
            }
            foreach (GameObject obj in LiveObjects())
            {
                if ((obj.name == _name || obj.name == _name + "(Clone)") && nSkip-- <= 0)
                {
                    return obj;
                }
            }
            return null;
        }

        internal static IEnumerable<T> FindObjectsOfType<T>() where T : Object
        {
            foreach (GameObject obj in LiveObjects())
            {
                if (obj is T)
                {
                    yield return obj as T;
                }
                foreach (Component component in obj.mComponents.ToArray())
                {
                    if (component is T && !component.mDestroyed)
                    {
                        yield return component as T;
                    }
                }
            }
        }

        #endregion

        #region Life cycle

        internal static Component CreateComponent(GameObject _owner, Type _type)
        {
            Component component = (Component)Activator.CreateInstance(_type, true);
            component.Attach(_owner);
            return component;
        }

        /// <summary>
        /// Awake (once) and OnEnable for the object and its children that are now active.
        /// </summary>
        internal static void Activate(GameObject _obj)
        {
            if (!_obj.IsLive)
            {
                return;
            }
            foreach (Component component in _obj.mComponents.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour == null || behaviour.mDestroyed)
                {
                    continue;
                }
                if (!behaviour.mAwoken)
                {
                    behaviour.mAwoken = true;
                    Call(behaviour, "Awake");
                }
                if (behaviour.enabled && !behaviour.mLive && _obj.IsLive)
                {
                    behaviour.mLive = true;
                    Call(behaviour, "OnEnable");
                }
            }
            foreach (Transform child in _obj.transform.mChildren.ToArray())
            {
                Activate(child.gameObject);
            }
        }

        internal static void Deactivate(GameObject _obj)
        {
            foreach (Component component in _obj.mComponents.ToArray())
            {
                MonoBehaviour behaviour = component as MonoBehaviour;
                if (behaviour != null && behaviour.mLive)
                {
                    behaviour.mLive = false;
                    sCoroutines.RemoveAll(_routine => _routine.mOwner == behaviour);
                    Call(behaviour, "OnDisable");
                }
            }
            foreach (Transform child in _obj.transform.mChildren.ToArray())
            {
                if (child.gameObject.mActiveSelf)
                {
                    Deactivate(child.gameObject);
                }
            }
        }

        internal static void Destroy(Object _obj, float _delay)
        {
            if (!ReferenceEquals(_obj, null))
            {
                sDestroyQueue.Add(new KeyValuePair<Object, float>(_obj, Time.time + _delay));
            }
        }

        private static void FlushDestroyed()
        {
            foreach (KeyValuePair<Object, float> entry in sDestroyQueue.ToArray())
            {
                if (entry.Value <= Time.time + 0.0001f)
                {
                    sDestroyQueue.Remove(entry);
                    DestroyNow(entry.Key);
                }
            }
        }

        private static void DestroyNow(Object _obj)
        {
            if (_obj.mDestroyed)
            {
                return;
            }
            GameObject obj = _obj as GameObject;
            if (obj == null && _obj is Component && !(_obj is Transform))
            {
                Component component = (Component)_obj;
                DestroyComponent(component);
                component.gameObject.mComponents.Remove(component);
                return;
            }
            // A Transform, or any Object that is neither a game object nor a component, is only
            // marked destroyed. Unity refuses to destroy a Transform and logs an error instead.
            if (obj == null)
            {
                _obj.mDestroyed = true;
                return;
            }
            if (obj.activeInHierarchy && !obj.mIsAsset)
            {
                Deactivate(obj);
            }
            obj.transform.SetParent(null, false);
            DestroyTree(obj);
            sRoots.Remove(obj);
        }

        private static void DestroyTree(GameObject _obj)
        {
            foreach (Transform child in _obj.transform.mChildren.ToArray())
            {
                DestroyTree(child.gameObject);
            }
            foreach (Component component in _obj.mComponents.ToArray())
            {
                DestroyComponent(component);
            }
            _obj.mDestroyed = true;
        }

        private static void DestroyComponent(Component _component)
        {
            MonoBehaviour behaviour = _component as MonoBehaviour;
            if (behaviour != null)
            {
                if (behaviour.mLive)
                {
                    behaviour.mLive = false;
                    Call(behaviour, "OnDisable");
                }
                sCoroutines.RemoveAll(_routine => _routine.mOwner == behaviour);
                if (behaviour.mAwoken)
                {
                    Call(behaviour, "OnDestroy");
                }
            }
            _component.mDestroyed = true;
        }

        private static bool IsRunning(MonoBehaviour _behaviour)
        {
            return !_behaviour.mDestroyed && _behaviour.enabled && _behaviour.gameObject.IsLive;
        }

        private static List<GameObject> LiveObjects()
        {
            List<GameObject> result = new List<GameObject>();
            foreach (GameObject root in sRoots.ToArray())
            {
                Collect(root, result);
            }
            return result;
        }

        private static void Collect(GameObject _obj, List<GameObject> _result)
        {
            if (!_obj.mActiveSelf || _obj.mDestroyed)
            {
                return;
            }
            _result.Add(_obj);
            foreach (Transform child in _obj.transform.mChildren)
            {
                Collect(child.gameObject, _result);
            }
        }

        private static List<MonoBehaviour> LiveBehaviours()
        {
            List<MonoBehaviour> result = new List<MonoBehaviour>();
            foreach (GameObject obj in LiveObjects())
            {
                foreach (Component component in obj.mComponents)
                {
                    if (component is MonoBehaviour)
                    {
                        result.Add((MonoBehaviour)component);
                    }
                }
            }
            return result;
        }

        /// <summary>
        /// Calls a message such as Awake or Update, private or not, declared on the script's class or a base.
        /// </summary>
        private static void Call(MonoBehaviour _behaviour, string _message)
        {
            Type type = _behaviour.GetType();
            string key = type.FullName + "." + _message;
            MethodInfo method;
            if (!sMethods.TryGetValue(key, out method))
            {
                for (Type t = type; method == null && t != typeof(MonoBehaviour); t = t.BaseType)
                {
                    method = t.GetMethod(_message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
                }
                sMethods[key] = method;
            }
            if (method == null)
            {
                return;
            }
            try
            {
                // The return value is dropped, so a Start declared as IEnumerator does not run as
                // a coroutine, unlike in Unity, where it does.
                method.Invoke(_behaviour, null);
            }
            catch (TargetInvocationException e)
            {
                Report(e.InnerException);
            }
        }

        internal static void Report(Exception _error)
        {
            Errors.Add(_error);
            Console.Error.WriteLine(_error);
        }

        #endregion

        #region Coroutines

        internal static Coroutine StartCoroutine(MonoBehaviour _owner, IEnumerator _routine)
        {
            Coroutine routine = new Coroutine { mOwner = _owner, mRoot = _routine, mLastFrame = sFrame };
            routine.mStack.Push(_routine);
            sCoroutines.Add(routine);
            Step(routine);
            return routine;
        }

        internal static void StopCoroutines(MonoBehaviour _owner, object _routine, bool _bAll)
        {
            sCoroutines.RemoveAll(_c => _c.mOwner == _owner && (_bAll || (_routine != null && (_c == _routine || _c.mRoot == _routine))));
        }

        private static bool IsReady(Coroutine _routine)
        {
            if (_routine.mWait is WaitForSeconds)
            {
                return Time.time + 0.0001f >= _routine.mWakeTime;
            }
            if (_routine.mWait is AsyncOperation)
            {
                return ((AsyncOperation)_routine.mWait).isDone;
            }
            if (_routine.mWait is Coroutine)
            {
                return ((Coroutine)_routine.mWait).Done;
            }
            return true;
        }

        /// <summary>
        /// Runs the routine up to its next yield. A yielded IEnumerator runs nested, as in the engine.
        /// </summary>
        private static void Step(Coroutine _routine)
        {
            _routine.mLastFrame = sFrame;
            _routine.mWait = null;
            while (_routine.mStack.Count > 0)
            {
                IEnumerator top = _routine.mStack.Peek();
                bool bMoved;
                try
                {
                    bMoved = top.MoveNext();
                }
                catch (Exception e)
                {
                    Report(e);
                    _routine.mStack.Clear();
                    break;
                }
                if (!bMoved)
                {
                    _routine.mStack.Pop();
                    continue;
                }
                if (top.Current is IEnumerator)
                {
                    _routine.mStack.Push((IEnumerator)top.Current);
                    continue;
                }
                _routine.mWait = top.Current;
                if (top.Current is WaitForSeconds)
                {
                    _routine.mWakeTime = Time.time + ((WaitForSeconds)top.Current).mSeconds;
                }
                return;
            }
            sCoroutines.Remove(_routine);
        }

        #endregion

        #region Instantiate

        internal static Object Instantiate(Object _original, Transform _parent)
        {
            GameObject source = _original as GameObject ?? (_original as Component)?.gameObject;
            if (source == null)
            {
                // Unity can clone any Object, such as a ScriptableObject; here anything but a game
                // object or a component throws.
                throw new ArgumentException("Only game objects and components can be instantiated here.");
            }
            Dictionary<object, object> map = new Dictionary<object, object>();
            List<Component> sources = new List<Component>();
            GameObject copy = CloneTree(source, _parent, map, sources);
            copy.name = source.name + "(Clone)";
            foreach (Component component in sources)
            {
                CopyFields(component, (Component)map[component], map);
            }
            Activate(copy);
            return (Object)map[_original];
        }

        private static GameObject CloneTree(GameObject _source, Transform _parent, Dictionary<object, object> _map, List<Component> _sources)
        {
            GameObject copy = new GameObject(_source.name);
            copy.tag = _source.tag;
            copy.layer = _source.layer;
            copy.mActiveSelf = _source.mActiveSelf;
            _map[_source] = copy;
            _map[_source.transform] = copy.transform;

            RectTransform from = (RectTransform)_source.transform;
            RectTransform to = (RectTransform)copy.transform;
            to.localPosition = from.localPosition;
            to.localRotation = from.localRotation;
            to.localScale = from.localScale;
            to.sizeDelta = from.sizeDelta;
            if (_parent != null)
            {
                sRoots.Remove(copy);
                to.AttachTo(_parent);
            }
            foreach (Component component in _source.mComponents)
            {
                if (component is Transform || component.mDestroyed)
                {
                    continue;
                }
                _map[component] = CreateComponent(copy, component.GetType());
                _sources.Add(component);
            }
            foreach (Transform child in from.mChildren)
            {
                CloneTree(child.gameObject, copy.transform, _map, _sources);
            }
            return copy;
        }

        /// <summary>
        /// Engine components are copied whole; a script's serialized fields (public or [SerializeField]) are
        /// copied, with references inside the cloned hierarchy pointed at the copies.
        /// </summary>
        private static void CopyFields(Component _from, Component _to, Dictionary<object, object> _map)
        {
            for (Type type = _from.GetType(); type != typeof(MonoBehaviour) && type != typeof(Behaviour) && type != typeof(Component); type = type.BaseType)
            {
                bool bEngine = type.Assembly == typeof(Host).Assembly;
                foreach (FieldInfo field in type.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    if (bEngine || IsSerialized(field))
                    {
                        // Values that are neither engine objects nor arrays of them are assigned
                        // as they are. Lists and serializable class instances therefore end up
                        // shared between original and copy, where Unity's serialization gives the
                        // copy its own. A List of objects is likewise not pointed at the copies.
                        field.SetValue(_to, Remap(field.GetValue(_from), _map));
                    }
                }
            }
            Behaviour behaviour = _from as Behaviour;
            if (behaviour != null)
            {
                ((Behaviour)_to).enabled = behaviour.enabled;
            }
        }

        internal static bool IsSerialized(FieldInfo _field)
        {
            return !_field.IsStatic && !_field.IsNotSerialized && (_field.IsPublic || _field.IsDefined(typeof(SerializeField), false));
        }

        private static object Remap(object _value, Dictionary<object, object> _map)
        {
            object mapped;
            if (_value is Object && _map.TryGetValue(_value, out mapped))
            {
                return mapped;
            }
            Array array = _value as Array;
            if (array != null && typeof(Object).IsAssignableFrom(array.GetType().GetElementType()))
            {
                Array copy = Array.CreateInstance(array.GetType().GetElementType(), array.Length);
                for (int i = 0; i < array.Length; ++i)
                {
                    copy.SetValue(Remap(array.GetValue(i), _map), i);
                }
                return copy;
            }
            return _value;
        }

        #endregion
    }
}
