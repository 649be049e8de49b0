// Unity 引擎的替身: 宿主用来推进一帧的调用 (Unity 本身没有), 以及场景的根物体。
using System.Collections.Generic;

namespace UnityEngine
{
    public static class Host
    {
        public const float frameStep = 0.05f;
        internal static List<GameObject> roots = new List<GameObject>();
        internal static List<Object> pendingDestroy = new List<Object>();

        public static GameObject[] Roots
        {
            get { return roots.ToArray(); }
        }

        // 推进一帧: 时间, Start 与 Update, 协程, 帧末的 Destroy
        public static void RunFrame()
        {
            // Each frame moves time by a fixed 0.05 s times timeScale (timeScale 2 gives 0.1 s),
            // whereas Unity measures the real time between frames.
            Time.deltaTime = frameStep * Time.timeScale;
            Time.time += Time.deltaTime;
            List<MonoBehaviour> all = new List<MonoBehaviour>();
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in root.Tree())
                    if (go.activeInHierarchy)
                        foreach (Component c in go.components)
                            if (c is MonoBehaviour && ((MonoBehaviour)c).enabledField)
                                all.Add((MonoBehaviour)c);
            foreach (MonoBehaviour mb in all)
                if (!mb.destroyed)
                    mb.Tick();
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in root.Tree())
                    if (go.activeInHierarchy && go.animation != null)
                        go.animation.Step();
            foreach (GameObject root in roots.ToArray())
                foreach (GameObject go in root.Tree())
                    foreach (Component c in go.components.ToArray())
                        if (c is MonoBehaviour && !c.destroyed)
                            ((MonoBehaviour)c).StepRoutines();
            Object[] dead = pendingDestroy.ToArray();
            pendingDestroy.Clear();
            foreach (Object o in dead)
                Object.DestroyImmediate(o);
        }

        // 清空场景 (测试之间)
        public static void Reset()
        {
            foreach (GameObject root in roots.ToArray())
                Object.DestroyImmediate(root);
            pendingDestroy.Clear();
            Time.time = 0f;
            Time.timeScale = 1f;
        }
    }

    public static class Time
    {
        public static float time;
        public static float deltaTime;
        public static float timeScale = 1f;
    }

    public static class Screen
    {
        /// <summary>
        /// Fixed at 1024 by 768, where Unity reports the actual screen or window size.
        /// </summary>
        public static int width = 1024;
        public static int height = 768;
    }

    public static class Debug
    {
        public static void Log(object message)
        {
            System.Console.WriteLine(message);
        }

        public static void LogWarning(object message)
        {
            System.Console.WriteLine("warning: " + message);
        }

        public static void LogException(System.Exception exception)
        {
            // Prints only the type name and message with no stack trace, unlike Unity's
            // LogException.
            System.Console.WriteLine("exception: " + exception.GetType().Name + ": " + exception.Message);
        }
    }

    public static class PlayerPrefs
    {
        /// <summary>
        /// Held only in memory for this run, while Unity's PlayerPrefs keeps values in storage
        /// across runs.
        /// </summary>
        private static Dictionary<string, int> ints = new Dictionary<string, int>();

        public static void SetInt(string key, int value)
        {
            ints[key] = value;
        }

        public static int GetInt(string key)
        {
            int v;
            return ints.TryGetValue(key, out v) ? v : 0;
        }
    }

    public enum RuntimePlatform
    {
        WindowsPlayer,
        Android,
        IPhonePlayer
    }

    public static class Application
    {
        public static RuntimePlatform platform = RuntimePlatform.WindowsPlayer;
        public static string loadedLevelName = string.Empty;

        // 载入场景: 现有的物体在帧末销毁, 新场景的物体由宿主摆放
        public static void LoadLevel(string name)
        {
            Debug.Log("load level: " + name);
            loadedLevelName = name;
            foreach (GameObject root in Host.roots)
                Object.Destroy(root);
        }
    }

    public enum Space
    {
        World
    }

    public struct LayerMask
    {
        private static string[] names = { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "", "model", "close_up", "GroupB" };

        public static int NameToLayer(string layerName)
        {
            return System.Array.IndexOf(names, layerName);
        }
    }

    public class ExecuteInEditMode : System.Attribute
    {
    }

    [System.AttributeUsage(System.AttributeTargets.Class, AllowMultiple = true)]
    public class RequireComponent : System.Attribute
    {
        public System.Type requiredComponent;

        public RequireComponent(System.Type requiredComponent)
        {
            this.requiredComponent = requiredComponent;
        }
    }

    public class WaitForSeconds
    {
        internal float seconds;

        public WaitForSeconds(float seconds)
        {
            this.seconds = seconds;
        }
    }
}
