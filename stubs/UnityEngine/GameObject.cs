// Unity 引擎的替身 (stand-in for UnityEngine.GameObject): 层级、组件、激活与消息。
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public sealed class GameObject : Object
    {
        internal List<Component> components = new List<Component>();
        internal bool activeSelf = true;
        internal bool live;
        /// <summary>
        /// Any int is accepted, including -1 from an unknown layer name, whereas Unity's layer
        /// setter rejects values outside 0 to 31.
        /// </summary>
        public int layer;

        public GameObject(string name) : this(name, true)
        {
        }

        internal GameObject(string name, bool inScene)
        {
            this.name = name;
            Transform t = new Transform();
            t.gameObject = this;
            components.Add(t);
            if (inScene)
                Attach(null);
        }

        public Transform transform
        {
            get { return (Transform)components[0]; }
        }

        public GameObject gameObject
        {
            get { return this; }
        }

        public Animation animation
        {
            get { return GetComponent<Animation>(); }
        }

        public Camera camera
        {
            get { return GetComponent<Camera>(); }
        }

        public Renderer renderer
        {
            get { return GetComponent<Renderer>(); }
        }

        public bool activeInHierarchy
        {
            get
            {
                if (!live || !activeSelf)
                    return false;
                Transform p = transform.parent;
                return p == null || p.gameObject.activeInHierarchy;
            }
        }

        // 放入场景 (parent 为 null 时成为根物体), 唤醒其中的组件
        internal void Attach(Transform parent)
        {
            if (parent != null)
            {
                transform.parentT = parent;
                parent.children.Add(transform);
                if (!parent.gameObject.live)
                    return;
            }
            else
            {
                Host.roots.Add(this);
            }
            foreach (GameObject go in Tree())
                go.live = true;
            if (activeInHierarchy)
                Activate();
        }

        internal List<GameObject> Tree()
        {
            List<GameObject> list = new List<GameObject>();
            list.Add(this);
            for (int i = 0; i < list.Count; i++)
                foreach (Transform c in list[i].transform.children)
                    list.Add(c.gameObject);
            return list;
        }

        private void Activate()
        {
            foreach (GameObject go in Tree())
            {
                if (!go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components.ToArray())
                    if (c is MonoBehaviour)
                        ((MonoBehaviour)c).Wake();
            }
        }

        public void SetActive(bool value)
        {
            if (value == activeSelf)
                return;
            if (!value && activeInHierarchy)
            {
                foreach (GameObject go in Tree())
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components.ToArray())
                            if (c is MonoBehaviour)
                                ((MonoBehaviour)c).Sleep();
            }
            activeSelf = value;
            if (value && activeInHierarchy)
                Activate();
        }

        public static GameObject Find(string name)
        {
            string[] parts = name.TrimStart('/').Split('/');
            foreach (GameObject root in Host.roots)
            {
                if (name.IndexOf('/') < 0 || name.StartsWith("/"))
                {
                    GameObject found = root.FindPath(parts, 0, name.IndexOf('/') < 0);
                    if (found != null)
                        return found;
                    continue;
                }
                foreach (GameObject go in root.Tree())
                {
                    GameObject found = go.FindPath(parts, 0, false);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        private GameObject FindPath(string[] parts, int index, bool deep)
        {
            if (!activeInHierarchy)
                return null;
            if (name == parts[index])
            {
                if (index == parts.Length - 1)
                    return this;
                foreach (Transform c in transform.children)
                {
                    GameObject found = c.gameObject.FindPath(parts, index + 1, false);
                    if (found != null)
                        return found;
                }
            }
            if (deep)
            {
                foreach (Transform c in transform.children)
                {
                    GameObject found = c.gameObject.FindPath(parts, index, true);
                    if (found != null)
                        return found;
                }
            }
            return null;
        }

        public T AddComponent<T>() where T : Component
        {
            return (T)AddComponent(typeof(T));
        }

        public Component AddComponent(string className)
        {
            foreach (Assembly a in AppDomain.CurrentDomain.GetAssemblies())
            {
                Type t = a.GetType(className) ?? a.GetType("UnityEngine." + className);
                if (t != null && typeof(Component).IsAssignableFrom(t))
                    return AddComponent(t);
            }
            Debug.LogWarning("AddComponent: no component type " + className);
            return null;
        }

        public Component AddComponent(Type type)
        {
            foreach (RequireComponent r in type.GetCustomAttributes(typeof(RequireComponent), true))
                if (GetComponent(r.requiredComponent) == null)
                    AddComponent(r.requiredComponent);
            Component c = (Component)Activator.CreateInstance(type, true);
            c.gameObject = this;
            components.Add(c);
            if (c is MonoBehaviour && activeInHierarchy)
                ((MonoBehaviour)c).Wake();
            return c;
        }

        internal void RemoveComponent(Component c)
        {
            if (c is MonoBehaviour)
            {
                if (activeInHierarchy)
                    ((MonoBehaviour)c).Sleep();
                ((MonoBehaviour)c).Call("OnDestroy");
            }
            components.Remove(c);
            c.destroyed = true;
        }

        public T GetComponent<T>() where T : Component
        {
            return (T)GetComponent(typeof(T));
        }

        public Component GetComponent(Type type)
        {
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    return c;
            return null;
        }

        public Component[] GetComponents(Type type)
        {
            List<Component> list = new List<Component>();
            foreach (Component c in components)
                if (type.IsInstanceOfType(c))
                    list.Add(c);
            return list.ToArray();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            T[] all = GetComponentsInChildren<T>();
            return all.Length > 0 ? all[0] : null;
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return GetComponentsInChildren<T>(false);
        }

        public T[] GetComponentsInChildren<T>(bool includeInactive) where T : Component
        {
            List<T> list = new List<T>();
            foreach (GameObject go in Tree())
            {
                if (!includeInactive && live && !go.activeInHierarchy)
                    continue;
                foreach (Component c in go.components)
                    if (c is T)
                        list.Add((T)c);
            }
            return list.ToArray();
        }

        // NGUI 以 SendMessage 发送 OnClick/OnPress
        public void SendMessage(string methodName)
        {
            SendMessage(methodName, null);
        }

        public void SendMessage(string methodName, object value)
        {
            foreach (Component c in components.ToArray())
                if (c is MonoBehaviour)
                    ((MonoBehaviour)c).Call(methodName, value);
        }

        internal void DestroyNow()
        {
            if (destroyed)
                return;
            if (activeInHierarchy)
                SleepTree();
            foreach (GameObject go in Tree())
            {
                foreach (Component c in go.components.ToArray())
                {
                    if (c is MonoBehaviour && go.live && ((MonoBehaviour)c).awoken)
                        ((MonoBehaviour)c).Call("OnDestroy");
                    c.destroyed = true;
                }
                go.destroyed = true;
            }
            Transform p = transform.parent;
            if (p != null)
                p.children.Remove(transform);
            else
                Host.roots.Remove(this);
        }

        private void SleepTree()
        {
            foreach (GameObject go in Tree())
                if (go.activeInHierarchy)
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour)
                            ((MonoBehaviour)c).Sleep();
        }
    }
}
