// Unity 引擎的替身 (stand-in for UnityEngine.Object): 名字、实例 id、Destroy、Instantiate 与 Unity 的 null。
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
    public class Object
    {
        private static int nextId = 0;
        private int id = ++nextId;
        internal bool destroyed;

        private string objectName = string.Empty;

        public virtual string name
        {
            get { return objectName; }
            set { objectName = value; }
        }

        public int GetInstanceID()
        {
            return id;
        }

        private static bool IsNull(Object o)
        {
            return (object)o == null || o.destroyed;
        }

        public static bool operator ==(Object x, Object y)
        {
            if (IsNull(x) || IsNull(y))
                return IsNull(x) && IsNull(y);
            return ReferenceEquals(x, y);
        }

        public static bool operator !=(Object x, Object y)
        {
            return !(x == y);
        }

        /// <summary>
        /// Uses the short type name, giving "Cube (GameObject)", where Unity prints the namespaced
        /// name "Cube (UnityEngine.GameObject)".
        /// </summary>
        public override string ToString()
        {
            return name + " (" + GetType().Name + ")";
        }

        public static void Destroy(Object obj)
        {
            if (!IsNull(obj))
                Host.pendingDestroy.Add(obj);
        }

        public static void DestroyImmediate(Object obj)
        {
            if (IsNull(obj))
                return;
            if (obj is GameObject)
                ((GameObject)obj).DestroyNow();
            else if (obj is Component)
                ((Component)obj).gameObject.RemoveComponent((Component)obj);
            else
                obj.destroyed = true;
        }

        public static void DestroyImmediate(Object obj, bool allowDestroyingAssets)
        {
            DestroyImmediate(obj);
        }

        // 复制一个物体及其子物体与组件 (不复制 NonSerialized 的字段); 指向原物体内部的字段改指克隆体内部
        public static Object Instantiate(Object original)
        {
            if (original is Component)
            {
                Component c = (Component)original;
                GameObject go = (GameObject)Instantiate(c.gameObject);
                // Returns the first component of that type on the clone, while Unity returns the
                // copy of the given one; the two differ when an object holds two of that type.
                return go.GetComponent(c.GetType());
            }
            // Any other object comes back as itself, while Unity's Instantiate makes a new copy,
            // for example of a Material.
            if (!(original is GameObject))
                return original;
            GameObject src = (GameObject)original;
            Dictionary<Object, Object> map = new Dictionary<Object, Object>();
            GameObject clone = CloneTree(src, null, map);
            clone.name = src.name + "(Clone)";
            foreach (KeyValuePair<Object, Object> pair in map)
            {
                if (pair.Key is Component && !(pair.Key is Transform))
                    CopyFields((Component)pair.Key, (Component)pair.Value, map);
            }
            clone.Attach(null);
            return clone;
        }

        private static GameObject CloneTree(GameObject src, Transform parent, Dictionary<Object, Object> map)
        {
            GameObject go = new GameObject(src.name, false);
            go.layer = src.layer;
            go.activeSelf = src.activeSelf;
            go.transform.localPosition = src.transform.localPosition;
            go.transform.localEulerAngles = src.transform.localEulerAngles;
            go.transform.localScale = src.transform.localScale;
            if (parent != null)
            {
                go.transform.parentT = parent;
                parent.children.Add(go.transform);
            }
            map[src] = go;
            map[src.transform] = go.transform;
            foreach (Component c in src.components)
            {
                if (c is Transform)
                    continue;
                Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
                copy.gameObject = go;
                if (c is Behaviour)
                    ((Behaviour)copy).enabledField = ((Behaviour)c).enabledField;
                go.components.Add(copy);
                map[c] = copy;
            }
            foreach (Transform child in src.transform.children)
                CloneTree(child.gameObject, go.transform, map);
            return go;
        }

        private static void CopyFields(Component src, Component dst, Dictionary<Object, Object> map)
        {
            for (Type t = src.GetType(); t != typeof(MonoBehaviour) && t != typeof(Behaviour) && t != typeof(Component); t = t.BaseType)
            {
                foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
                {
                    bool engine = t.Assembly == typeof(Object).Assembly;
                    // Private fields of game types are skipped even when marked SerializeField,
                    // which Unity would copy.
                    if ((!f.IsPublic && !engine) || f.IsNotSerialized)
                        continue;
                    f.SetValue(dst, Remap(f.GetValue(src), map));
                }
            }
        }

        private static object Remap(object value, Dictionary<Object, Object> map)
        {
            Object o = value as Object;
            if (o != null && map.ContainsKey(o))
                return map[o];
            if (value is Array && typeof(Object).IsAssignableFrom(value.GetType().GetElementType()))
            {
                Array a = (Array)((Array)value).Clone();
                for (int i = 0; i < a.Length; i++)
                    a.SetValue(Remap(a.GetValue(i), map), i);
                return a;
            }
            if (value is IList && value.GetType().IsGenericType && typeof(Object).IsAssignableFrom(value.GetType().GetGenericArguments()[0]))
            {
                IList l = (IList)Activator.CreateInstance(value.GetType());
                foreach (object e in (IList)value)
                    l.Add(Remap(e, map));
                return l;
            }
            return value;
        }
    }
}
