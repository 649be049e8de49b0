/*
 * Loads assets from Resources inside a coroutine, so the caller gets its result through callbacks.
 * On success onLoaded gets the object. A missing asset or an empty path logs a warning and calls
 * onFailed with null, if it was given.
 */
using System.Collections;
using UnityEngine;

// 资源下载: 回调在之后的一帧调用
public static class ResourceCtr
{
    public delegate void LoadCallback(Object ob);

    public enum PRIORITY
    {
        HIGHT,
        NORMAL,
        LOW
    }

    public static void DownLoad(string path, LoadCallback onLoaded, PRIORITY priority = PRIORITY.NORMAL, int version = 0)
    {
        // Passes null for onFailed, so with this overload a failure is only logged.
        DownLoad(path, onLoaded, null, priority);
    }

    public static void DownLoad(string path, LoadCallback onLoaded, LoadCallback onFailed, PRIORITY priority = PRIORITY.NORMAL, bool cache = false, int version = 0)
    {
        // The coroutine is started with a null owner object.
        Coroutine.DispatchService(Load(path, onLoaded, onFailed), null);
    }

    private static IEnumerator Load(string path, LoadCallback onLoaded, LoadCallback onFailed)
    {
        // Waits one frame first, so a callback never runs inside the DownLoad call itself.
        yield return null;
        Object ob = string.IsNullOrEmpty(path) ? null : Resources.Load(path);
        if (ob == null)
        {
            Debug.LogWarning("load failed: " + path);
            if (onFailed != null)
                onFailed(null);
            yield break;
        }
        onLoaded(ob);
    }
}
