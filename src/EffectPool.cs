/*
 * Keeps one prefab per name; NewEffect fills the cache and PopEffect reuses it.
 */
using System.Collections.Generic;
using UnityEngine;

// 特效池: 放过的特效留下其预制体, 之后不必再载入, 直接从池里实例化
public static class EffectPool
{
    private static Dictionary<string, GameObject> prefabs = new Dictionary<string, GameObject>();

    public static bool Has(string name)
    {
        return prefabs.ContainsKey(name);
    }

    public static GameObject NewEffect(GameObject prefab, Transform parent)
    {
        // Every instantiation records the prefab under its name, replacing any earlier prefab with
        // the same name.
        prefabs[prefab.name] = prefab;
        return GameObjectLoader.Instantiate(prefab, parent);
    }

    // 池里没有则 null
    public static GameObject PopEffect(string name, Transform parent)
    {
        // A cached prefab goes back through NewEffect, which stores it again and instantiates it
        // under parent with its local transform.
        return Has(name) ? NewEffect(prefabs[name], parent) : null;
    }
}
