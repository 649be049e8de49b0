/*
 * Init loads the background named by the combat data, sets fighters to state 2 and builds the
 * missing fighter objects. Update can be called again to add only newcomers. FindFighterGameObject
 * goes from rid to fighter to controller to the CharModel under it, and returns null at any
 * missing link.
 */
using Logic;
using UnityEngine;

// 战场: 背景与每个战斗者的物体 (控制、选择变灰、战斗状态、闪避, 挂点 shouc, 模型在载入后放上)
public static class BattleField
{
    public static Texture background;

    // 进入战斗: 从战斗的数据建出战场, 先播放入场 (状态 2)
    public static void Init()
    {
        background = ResourceLoader<Texture, DefaultParser>.RawObject(CombatM.dbase.Query<string>("background"));
        FighterController.currState = 2;
        Update();
    }

    // 给还没有物体的战斗者建出物体
    public static void Update()
    {
        // Two sides by eight positions gives 16 slots. Empty slots and fighters that already have
        // a controller are skipped.
        for (int side = 1; side <= 2; side++)
        {
            for (int pos = 1; pos <= 8; pos++)
            {
                Char fighter = CombatM.GetFighter(side, pos);
                if (fighter == null || FighterController.FindController(fighter) != null)
                    continue;
                GameObject go = new GameObject("fighter_" + fighter.GetRid());
                go.AddComponent<FighterController>().rid = fighter.GetRid();
                go.AddComponent<DisableSelect>().mt = new Material(Shader.Find("Custom/Gray"));
                go.AddComponent<CombatStatusCtr>();
                go.AddComponent("DodgeCtr");
                new GameObject("shouc").transform.parent = go.transform;
                // Side 1 stands at x = -3 and side 2 at x = 3, with z = 1.5 times pos, e.g. pos 3
                // gives z 4.5. The model is only queued for preloading here.
                go.transform.position = new Vector3(side == 1 ? -3f : 3f, 0f, pos * 1.5f);
                ModelPreLoader.AddModel(ModelM.GetModelID(fighter.GetRid()));
            }
        }
    }

    // 战斗者的模型
    public static GameObject FindFighterGameObject(string rid)
    {
        FighterController c = FighterController.FindController(CombatM.GetFighter(rid) as Char);
        CharModel model = c == null ? null : c.GetComponentInChildren<CharModel>();
        return model == null ? null : model.gameObject;
    }
}
