// Stand-in for the Unity engine's Transform and RectTransform: every transform is a RectTransform, as in
// a UI game. Positions compose through the parents' positions, rotations and scales.
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal readonly List<Transform> mChildren = new List<Transform>();
        private Transform mParent;

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion localRotation = Quaternion.identity;

        public Transform parent
        {
            get { return mParent; }
            set { SetParent(value); }
        }

        public int childCount { get { return mChildren.Count; } }

        public Transform GetChild(int _index) { return mChildren[_index]; }

        /// <summary>
        /// Only a direct child with exactly this name is found here, unlike Unity, whose Find also
        /// follows paths separated by '/'.
        /// </summary>
        public Transform Find(string _name)
        {
            return mChildren.Find(_child => _child.name == _name);
        }

        public Vector3 lossyScale
        {
            get { return mParent == null ? localScale : Vector3.Scale(mParent.lossyScale, localScale); }
        }

        public Quaternion rotation
        {
            get { return mParent == null ? localRotation : mParent.rotation * localRotation; }
            set { localRotation = mParent == null ? value : Quaternion.Inverse(mParent.rotation) * value; }
        }

        public Vector3 position
        {
            get { return mParent == null ? localPosition : mParent.position + mParent.rotation * Vector3.Scale(mParent.lossyScale, localPosition); }
            set
            {
                if (mParent == null)
                {
                    localPosition = value;
                    return;
                }
                Vector3 local = Quaternion.Inverse(mParent.rotation) * (value - mParent.position);
                Vector3 scale = mParent.lossyScale;
                localPosition = new Vector3(local.x / scale.x, local.y / scale.y, scale.z == 0f ? local.z : local.z / scale.z);
            }
        }

        public void Rotate(Vector3 _eulers)
        {
            localRotation = localRotation * Quaternion.Euler(_eulers);
        }

        internal void AttachTo(Transform _parent)
        {
            mParent = _parent;
            _parent.mChildren.Add(this);
        }

        public void SetParent(Transform _parent) { SetParent(_parent, true); }

        public void SetParent(Transform _parent, bool _bWorldPositionStays)
        {
            Vector3 world = position;
            Quaternion worldRotation = rotation;
            Vector3 worldScale = lossyScale;
            GameObject owner = gameObject;
            bool before = owner.activeInHierarchy;

            if (mParent != null)
            {
                mParent.mChildren.Remove(this);
            }
            else
            {
                Host.sRoots.Remove(owner);
            }
            mParent = _parent;
            if (mParent != null)
            {
                mParent.mChildren.Add(this);
            }
            else if (!owner.mIsAsset && !owner.mDestroyed)
            {
                Host.sRoots.Add(owner);
            }

            if (_bWorldPositionStays)
            {
                position = world;
                rotation = worldRotation;
                Vector3 parentScale = mParent == null ? Vector3.one : mParent.lossyScale;
                localScale = new Vector3(worldScale.x / parentScale.x, worldScale.y / parentScale.y, worldScale.z / parentScale.z);
            }

            if (!owner.mIsAsset && !owner.mDestroyed && before != owner.activeInHierarchy)
            {
                if (before)
                {
                    Host.Deactivate(owner);
                }
                else
                {
                    Host.Activate(owner);
                }
            }
        }
    }

    public sealed class RectTransform : Transform
    {
        public Vector2 sizeDelta = new Vector2(100f, 100f);
    }
}
