// Stand-in for Unity's Transform and RectTransform: a parent/child tree where a position is the
// parent's position plus the local one (no rotation or scale applied to children).
using System;
using System.Collections.Generic;

namespace UnityEngine
{
    public class Transform : Component
    {
        internal Transform m_Parent;
        internal readonly List<Transform> m_Children = new List<Transform>();

        public Vector3 localPosition;
        public Vector3 localScale = Vector3.one;
        public Vector3 localEulerAngles;

        public Transform parent => m_Parent;
        public int childCount => m_Children.Count;

        public Vector3 position
        {
            get { return m_Parent == null ? localPosition : m_Parent.position + localPosition; }
            set { localPosition = m_Parent == null ? value : value - m_Parent.position; }
        }

        public Transform GetChild(int index)
        {
            return m_Children[index];
        }

        public Transform Find(string path)
        {
            Transform current = this;
            foreach (string part in path.Split('/'))
            {
                current = current.m_Children.Find(c => c.gameObject.name == part);
                if (current == null)
                {
                    return null;
                }
            }
            return current;
        }

        /// <summary>
        /// Unlike Unity, whose SetParent keeps the world position by default, this keeps
        /// localPosition, so the object moves along with its new parent.
        /// </summary>
        public void SetParent(Transform newParent)
        {
            GameObject go = gameObject;
            m_Parent?.m_Children.Remove(this);
            Host.s_Roots.Remove(go);
            m_Parent = newParent;
            if (newParent == null)
            {
                if (go.m_InScene)
                {
                    Host.s_Roots.Add(go);
                }
            }
            else
            {
                newParent.m_Children.Add(this);
                SetScene(go, newParent.gameObject.m_InScene);
            }
            go.Refresh();
        }

        private static void SetScene(GameObject go, bool inScene)
        {
            go.m_InScene = inScene;
            foreach (Transform child in go.transform.m_Children)
            {
                SetScene(child.gameObject, inScene);
            }
        }

        // Turns to face the target: yaw about y, pitch about x.
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            float yaw = (float)(Math.Atan2(d.x, d.z) * 180 / Math.PI);
            float pitch = (float)(-Math.Atan2(d.y, Math.Sqrt(d.x * d.x + d.z * d.z)) * 180 / Math.PI);
            localEulerAngles = new Vector3(pitch, yaw, 0);
        }

        internal virtual void CopyPlacement(Transform from)
        {
            localPosition = from.localPosition;
            localScale = from.localScale;
            localEulerAngles = from.localEulerAngles;
        }
    }

    public class RectTransform : Transform
    {
        public Vector2 sizeDelta;

        public Vector3 anchoredPosition3D
        {
            get { return localPosition; }
            set { localPosition = value; }
        }

        internal override void CopyPlacement(Transform from)
        {
            base.CopyPlacement(from);
            sizeDelta = ((RectTransform)from).sizeDelta;
        }
    }
}
