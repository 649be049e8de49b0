/*
 * Every CharModel adds itself to the list in Awake and removes itself in OnDestroy. FindModel
 * scans that list and returns the first model with the rid, or null.
 */
using System.Collections.Generic;
using UnityEngine;

// 角色的模型; 父物体是可移动的根
public class CharModel : MonoBehaviour
{
    private static List<CharModel> models = new List<CharModel>();

    public string rid;
    public int modelID;

    void Awake()
    {
        models.Add(this);
    }

    void OnDestroy()
    {
        models.Remove(this);
    }

    public static GameObject FindModel(string rid)
    {
        foreach (CharModel m in models)
            if (m != null && m.rid == rid)
                return m.gameObject;
        return null;
    }
}
