// Stand-in for the Unity engine's object model: Object, GameObject, Component, Behaviour, MonoBehaviour
// and the attributes the scripts put on their fields.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
    [AttributeUsage(AttributeTargets.Field)]
    public sealed class SerializeField : Attribute { }

    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ExecuteInEditMode : Attribute { }

    public class Object
    {
        internal bool mDestroyed;

        public virtual string name { get; set; }

        private static bool IsNull(Object _obj)
        {
            return ReferenceEquals(_obj, null) || _obj.mDestroyed;
        }

        /// <summary>
        /// A destroyed object equals null, as in the engine.
        /// </summary>
        public static bool operator ==(Object _a, Object _b)
        {
            if (IsNull(_a) || IsNull(_b))
            {
                return IsNull(_a) && IsNull(_b);
            }
            return ReferenceEquals(_a, _b);
        }

        public static bool operator !=(Object _a, Object _b) { return !(_a == _b); }
        public static implicit operator bool(Object _obj) { return !IsNull(_obj); }
        public override bool Equals(object _other) { return ReferenceEquals(this, _other) || (_other == null && mDestroyed); }
        public override int GetHashCode() { return System.Runtime.CompilerServices.RuntimeHelpers.GetHashCode(this); }
        /// <summary>
        /// Only the name is returned here, unlike Unity, which adds the object's type in brackets
        /// after it.
        /// </summary>
        public override string ToString() { return name; }

        public static void Destroy(Object _obj) { Host.Destroy(_obj, 0f); }
        public static void Destroy(Object _obj, float _fDelay) { Host.Destroy(_obj, _fDelay); }
        /// <summary>
        /// Does nothing here, unlike Unity, which keeps the object alive through scene loads.
        /// </summary>
        public static void DontDestroyOnLoad(Object _obj) { }
        public static T FindObjectOfType<T>() where T : Object { return Host.FindObjectsOfType<T>().FirstOrDefault(); }
        public static T[] FindObjectsOfType<T>() where T : Object { return Host.FindObjectsOfType<T>().ToArray(); }
        public static Object Instantiate(Object _original) { return Host.Instantiate(_original, null); }
        public static Object Instantiate(Object _original, Transform _parent) { return Host.Instantiate(_original, _parent); }
        public static T Instantiate<T>(T _original) where T : Object { return (T)Host.Instantiate(_original, null); }
        public static T Instantiate<T>(T _original, Transform _parent) where T : Object { return (T)Host.Instantiate(_original, _parent); }
    }

    public sealed class GameObject : Object
    {
        internal readonly List<Component> mComponents = new List<Component>();
        internal bool mActiveSelf = true;
        /// <summary>
        /// A prefab asset: outside the scene, with no life cycle until instantiated.
        /// </summary>
        internal readonly bool mIsAsset;
        private readonly Transform mTransform;

        public string tag = "Untagged";
        public int layer;

        public GameObject() : this("New Game Object") { }

        public GameObject(string _name, params Type[] _components)
        {
            name = _name;
            mIsAsset = Host.sBuildingAsset;
            // Every object gets a RectTransform here, unlike Unity, which gives a plain Transform
            // unless a UI component asks for a RectTransform.
            mTransform = new RectTransform();
            mTransform.Attach(this);
            if (!mIsAsset)
            {
                Host.sRoots.Add(this);
            }
            foreach (Type type in _components)
            {
                AddComponent(type);
            }
        }

        public Transform transform { get { return mTransform; } }
        public GameObject gameObject { get { return this; } }
        public bool activeSelf { get { return mActiveSelf; } }

        public bool activeInHierarchy
        {
            get { return mActiveSelf && (mTransform.parent == null || mTransform.parent.gameObject.activeInHierarchy); }
        }

        /// <summary>
        /// True for objects of the running scene, false for prefab assets and destroyed objects.
        /// </summary>
        internal bool IsLive { get { return !mIsAsset && !mDestroyed && activeInHierarchy; } }

        public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

        public Component AddComponent(Type _type)
        {
            Component component = Host.CreateComponent(this, _type);
            if (IsLive)
            {
                Host.Activate(this);
            }
            return component;
        }

        public T GetComponent<T>() { return (T)(object)GetComponent(typeof(T)); }

        public Component GetComponent(Type _type)
        {
            foreach (Component component in mComponents)
            {
                if (_type.IsInstanceOfType(component) && !component.mDestroyed)
                {
                    return component;
                }
            }
            return null;
        }

        /// <summary>
        /// Inactive children are searched too here, unlike Unity, whose GetComponentInChildren
        /// skips inactive objects unless asked to include them.
        /// </summary>
        public T GetComponentInChildren<T>()
        {
            T found = GetComponent<T>();
            for (int i = 0; found == null && i < mTransform.childCount; ++i)
            {
                found = mTransform.GetChild(i).gameObject.GetComponentInChildren<T>();
            }
            return found;
        }

        public void SetActive(bool _bActive)
        {
            if (mActiveSelf == _bActive)
            {
                return;
            }
            bool before = activeInHierarchy;
            mActiveSelf = _bActive;
            if (!mIsAsset && before != activeInHierarchy)
            {
                if (_bActive)
                {
                    Host.Activate(this);
                }
                else
                {
                    Host.Deactivate(this);
                }
            }
        }

        /// <summary>
        /// A plain string comparison here, unlike Unity, which reports an error for a tag that is
        /// not defined.
        /// </summary>
        public bool CompareTag(string _tag) { return tag == _tag; }

        public static GameObject Find(string _name) { return Host.FindActive(_name); }
    }

    public class Component : Object
    {
        internal GameObject mGameObject;

        public GameObject gameObject { get { return mGameObject; } }
        public Transform transform { get { return mGameObject.transform; } }
        public override string name { get { return mGameObject.name; } set { mGameObject.name = value; } }
        public string tag { get { return mGameObject.tag; } set { mGameObject.tag = value; } }

        internal virtual void Attach(GameObject _owner) { mGameObject = _owner; _owner.mComponents.Add(this); }

        public T GetComponent<T>() { return mGameObject.GetComponent<T>(); }
        public Component GetComponent(Type _type) { return mGameObject.GetComponent(_type); }
        public T GetComponentInChildren<T>() { return mGameObject.GetComponentInChildren<T>(); }
        public bool CompareTag(string _tag) { return mGameObject.CompareTag(_tag); }
    }

    public class Behaviour : Component
    {
        /// <summary>
        /// A plain field here, so setting it calls neither OnEnable nor OnDisable, unlike Unity's
        /// enabled property, which does.
        /// </summary>
        public bool enabled = true;
    }

    public class MonoBehaviour : Behaviour
    {
        internal bool mAwoken;
        internal bool mStarted;
        /// <summary>
        /// OnEnable has run and OnDisable has not since.
        /// </summary>
        internal bool mLive;

        public Coroutine StartCoroutine(IEnumerator _routine) { return Host.StartCoroutine(this, _routine); }
        public void StopCoroutine(IEnumerator _routine) { Host.StopCoroutines(this, _routine, false); }
        public void StopCoroutine(Coroutine _routine) { Host.StopCoroutines(this, _routine, false); }
        public void StopAllCoroutines() { Host.StopCoroutines(this, null, true); }

        /// <summary>
        /// Nothing is ever invoked later here, so there is nothing to cancel.
        /// </summary>
        public void CancelInvoke() { }
    }

    public class YieldInstruction { }

    public sealed class WaitForSeconds : YieldInstruction
    {
        internal readonly float mSeconds;

        public WaitForSeconds(float _seconds) { mSeconds = _seconds; }
    }

    public class AsyncOperation : YieldInstruction
    {
        public virtual bool isDone { get { return true; } }
    }

    public sealed class Coroutine : YieldInstruction
    {
        internal MonoBehaviour mOwner;
        internal IEnumerator mRoot;
        internal readonly Stack<IEnumerator> mStack = new Stack<IEnumerator>();
        internal object mWait;
        internal float mWakeTime;
        internal int mLastFrame;

        internal bool Done { get { return mStack.Count == 0; } }
    }
}
