// Stand-in for Unity's Transform: a hierarchy where world position = parent's world position +
// localPosition (no rotation or parent scale applied), and re-parenting keeps the world position.
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component, IEnumerable
    {
        Transform parentTransform;
        internal readonly List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Quaternion rotation = Quaternion.identity;

        public Vector3 position
        {
            get { return parentTransform == null ? localPosition : parentTransform.position + localPosition; }
            set { localPosition = parentTransform == null ? value : value - parentTransform.position; }
        }

        public Transform parent
        {
            get { return parentTransform; }
            set { SetParent(value); }
        }

        public Transform root
        {
            get { return parentTransform == null ? this : parentTransform.root; }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public void SetParent(Transform p)
        {
            Vector3 world = position;
            bool was = gameObject.activeInHierarchy;
            SetParentKeepLocal(p);
            position = world;
            EngineHost.ActivationChanged(gameObject, was);
        }

        internal void SetParentKeepLocal(Transform p)
        {
            if (parentTransform != null)
                parentTransform.children.Remove(this);
            parentTransform = p;
            if (p != null)
                p.children.Add(this);
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        /// <summary>
        /// Adds the vector in world space. Unity's Translate(Vector3) defaults to Space.Self and
        /// turns the vector by the transform's rotation first, which this stub never does.
        /// </summary>
        public void Translate(Vector3 translation)
        {
            position = position + translation;
        }

        public IEnumerator GetEnumerator()
        {
            return children.ToArray().GetEnumerator();
        }
    }
}
