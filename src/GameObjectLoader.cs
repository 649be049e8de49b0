/*
 * Instantiates prefabs under a parent while keeping the prefab's own local position, rotation and
 * scale, optionally moving the whole copy to the parent's layer.
 */
using UnityEngine;

public static class GameObjectLoader
{
    // 实例化到父物体下, 保持预制体的本地位置
    public static GameObject Instantiate(GameObject prefab, Transform parent)
    {
        if (prefab == null)
            return null;
        GameObject go = Object.Instantiate(prefab) as GameObject;
        // Parenting keeps world placement, so the local values are copied afterwards.
        go.transform.parent = parent;
        go.transform.localPosition = prefab.transform.localPosition;
        go.transform.localEulerAngles = prefab.transform.localEulerAngles;
        go.transform.localScale = prefab.transform.localScale;
        return go;
    }

    // 同上, 并用父物体的层
    public static GameObject InstantiateLayer(GameObject prefab, Transform parent)
    {
        GameObject go = Instantiate(prefab, parent);
        if (go != null && parent != null)
            foreach (Transform t in go.GetComponentsInChildren<Transform>(true))
                t.gameObject.layer = parent.gameObject.layer;
        return go;
    }
}
