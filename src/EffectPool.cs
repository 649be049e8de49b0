using System.Collections.Generic;
using UnityEngine;

// 特效池: 放过的特效实例留着, 放完 (不再激活) 后再用
public static class EffectPool
{
    private static List<GameObject> effects = new List<GameObject>();

    public static bool Has(string name)
    {
        return Find(name, false) != null;
    }

    public static GameObject NewEffect(GameObject prefab, Transform parent)
    {
        GameObject ob = GameObjectLoader.Instantiate(prefab, parent);
        ob.name = prefab.name;
        effects.Add(ob);
        return ob;
    }

    // 取一个放完的实例挂到 parent 下; 没有则 null
    public static GameObject PopEffect(string name, Transform parent)
    {
        GameObject ob = Find(name, true);
        if (ob == null)
        {
            return null;
        }
        ob.transform.parent = parent;
        ob.transform.localPosition = Vector3.zero;
        ob.transform.localEulerAngles = Vector3.zero;
        ob.SetActive(true);
        return ob;
    }

    private static GameObject Find(string name, bool idle)
    {
        effects.RemoveAll(delegate(GameObject o) { return o == null; });
        foreach (GameObject o in effects)
        {
            if (o.name == name && (!idle || !o.activeInHierarchy))
            {
                return o;
            }
        }
        return null;
    }
}
