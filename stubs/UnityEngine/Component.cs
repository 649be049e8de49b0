// Unity 引擎的替身 (stand-in for UnityEngine.Component, Behaviour and the small built-in components).

namespace UnityEngine
{
    public class Component : Object
    {
        internal GameObject go;

        public GameObject gameObject
        {
            get { return go; }
            internal set { go = value; }
        }

        public Transform transform
        {
            get { return go.transform; }
        }

        public override string name
        {
            get { return go.name; }
            set { go.name = value; }
        }

        public Animation animation
        {
            get { return go.animation; }
        }

        public Camera camera
        {
            get { return go.camera; }
        }

        public Renderer renderer
        {
            get { return go.renderer; }
        }

        public T GetComponent<T>() where T : Component
        {
            return go.GetComponent<T>();
        }

        public T GetComponentInChildren<T>() where T : Component
        {
            return go.GetComponentInChildren<T>();
        }

        public T[] GetComponentsInChildren<T>() where T : Component
        {
            return go.GetComponentsInChildren<T>();
        }
    }

    public class Behaviour : Component
    {
        internal bool enabledField = true;

        public bool enabled
        {
            get { return enabledField; }
            set
            {
                if (value == enabledField)
                    return;
                MonoBehaviour mb = this as MonoBehaviour;
                if (mb != null && !value)
                    mb.Sleep();
                enabledField = value;
                if (mb != null && value && gameObject.activeInHierarchy)
                    mb.Wake();
            }
        }
    }

    public class Camera : Behaviour
    {
        public float orthographicSize = 5f;
    }

    public class Collider : Component
    {
        /// <summary>
        /// A plain public field here, unlike Unity's property, so Shell.Inspect's public-field dump
        /// lists it.
        /// </summary>
        public bool enabled = true;
    }

    public class BoxCollider : Collider
    {
        public Vector3 center;
        public Vector3 size = Vector3.one;
    }

    public class ParticleSystem : Component
    {
        public bool enableEmission = true;
    }
}
