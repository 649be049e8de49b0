// Unity 引擎的替身 (stand-in for UnityEngine.Transform): 父子层级与位置; 世界位置 = 父的位置 + 本地位置。
using System;
using System.Collections;
using System.Collections.Generic;

namespace UnityEngine
{
    public sealed class Transform : Component, IEnumerable
    {
        internal Transform parentT;
        internal List<Transform> children = new List<Transform>();
        public Vector3 localPosition;
        public Vector3 localEulerAngles;
        public Vector3 localScale = Vector3.one;

        public Transform parent
        {
            get { return parentT; }
            set
            {
                Vector3 pos = position;
                if (parentT != null)
                    parentT.children.Remove(this);
                else
                    Host.roots.Remove(gameObject);
                parentT = null;
                gameObject.Attach(value);
                position = pos;
            }
        }

        public int childCount
        {
            get { return children.Count; }
        }

        public Transform GetChild(int index)
        {
            return children[index];
        }

        public Transform Find(string name)
        {
            Transform t = this;
            foreach (string part in name.Split('/'))
            {
                Transform next = null;
                foreach (Transform c in t.children)
                    if (c.name == part)
                    {
                        next = c;
                        break;
                    }
                if (next == null)
                    return null;
                t = next;
            }
            return t;
        }

        public IEnumerator GetEnumerator()
        {
            return new List<Transform>(children).GetEnumerator();
        }

        public Vector3 position
        {
            // World position here is just the parent's position plus localPosition, ignoring the
            // parent's rotation and scale, unlike Unity, which carries local position through
            // both.
            get { return parentT == null ? localPosition : parentT.position + localPosition; }
            set { localPosition = parentT == null ? value : value - parentT.position; }
        }

        public Vector3 eulerAngles
        {
            get { return parentT == null ? localEulerAngles : parentT.eulerAngles + localEulerAngles; }
            set { localEulerAngles = parentT == null ? value : value - parentT.eulerAngles; }
        }

        public Quaternion rotation
        {
            get { return Quaternion.Euler(eulerAngles); }
            set { eulerAngles = value.eulerAngles; }
        }

        public void Rotate(Vector3 eulerAngles)
        {
            localEulerAngles = localEulerAngles + eulerAngles;
        }

        /// <summary>
        /// The relativeTo argument is ignored in this stub, so it always adds to the local angles,
        /// unlike Unity, which rotates about world axes for Space.World.
        /// </summary>
        public void Rotate(Vector3 eulerAngles, Space relativeTo)
        {
            Rotate(eulerAngles);
        }

        // 只转绕 y 轴朝向目标
        public void LookAt(Transform target)
        {
            Vector3 d = target.position - position;
            Vector3 e = eulerAngles;
            e.y = (float)(Math.Atan2(d.x, d.z) * 180.0 / Math.PI);
            eulerAngles = e;
        }
    }
}
