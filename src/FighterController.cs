/*
 * Each fighter object registers in a static list while alive and, every frame until it has a
 * CharModel child, tries to attach its preloaded model. FindController and bInit search that list;
 * currState is read and advanced by CombatM.EndAnimation.
 */
using System.Collections.Generic;
using Logic;
using UnityEngine;

// 战斗者的物体: 模型载入后放上; 选中的战斗者与战斗界面的状态
public class FighterController : MonoBehaviour
{
    private static List<FighterController> all = new List<FighterController>();

    public static FighterController currSelected;
    public static int currState;

    public string rid;

    // 每个战斗者都已放上模型
    public static bool bInit
    {
        get
        {
            foreach (FighterController c in all)
                if (c.GetComponentInChildren<CharModel>() == null)
                    return false;
            // An empty list counts as not ready.
            return all.Count > 0;
        }
    }

    void Awake()
    {
        all.Add(this);
    }

    void OnDestroy()
    {
        all.Remove(this);
    }

    void Update()
    {
        if (GetComponentInChildren<CharModel>() != null)
            return;
        int model = ModelM.GetModelID(rid);
        // Waits while the preloader has no model yet; the next frame tries again.
        if (ModelPreLoader.GetModel(model) != null)
            CombatUtil.ChangeModel(CombatM.GetFighter(rid) as Char, ModelPreLoader.GetModel(model), -1, model);
    }

    public string GetRid()
    {
        return rid;
    }

    public static FighterController FindController(Char fighter)
    {
        foreach (FighterController c in all)
            if (fighter != null && c.rid == fighter.GetRid())
                return c;
        return null;
    }
}
