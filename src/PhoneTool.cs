/*
 * LoadModel passes its arguments straight to ResourceCtr.DownLoad, and CheckPlayEffect only checks
 * that the prefab is not null.
 */
using UnityEngine;

public static class PhoneTool
{
    // 特效预制体是否缓存
    public static bool EnableCache = false;

    public static void LoadModel(string path, ResourceCtr.LoadCallback onLoaded, ResourceCtr.LoadCallback onFailed = null, ResourceCtr.PRIORITY priority = ResourceCtr.PRIORITY.NORMAL)
    {
        // With onFailed as the third argument, this calls the overload that reports failures to
        // onFailed.
        ResourceCtr.DownLoad(path, onLoaded, onFailed, priority);
    }

    // 特效能否播放
    public static bool CheckPlayEffect(GameObject prefab)
    {
        return prefab != null;
    }
}
