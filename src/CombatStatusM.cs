/*
 * Looks up combat status rows by status_id and returns a living fighter's model to its stand
 * animation.
 */
using Logic;
using UnityEngine;

// 战斗状态: GameConfig_combat_status 的行, 状态去掉后的站立
public static class CombatStatusM
{
    /// <summary>
    /// Returns null when no row's status_id matches.
    /// </summary>
    public static IRow GetStatusInfo(int status)
    {
        return GameConfig_combat_status.instance.FindByKey("status_id", status);
    }

    // 战斗者放回站立的动画, 倒下的不动
    public static void IdleAni(Char fighter, object arg, int statusId)
    {
        GameObject ob = BattleField.FindFighterGameObject(fighter.GetRid());
        if (ob == null || fighter.Query<int>("action/die") == 1)
            return;
        // The stand clip name is read from the model info of the fighter's combat model.
        ob.GetComponent<AnimationPlay>().Play(ModelM.GetModelInfo(CombatUtil.GetFighterModel(fighter)).Query<string>("stand"), 0.1f);
    }
}
