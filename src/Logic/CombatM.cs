/*
 * Combat helpers over a shared combat dbase and the global object table: fighters are objects with
 * a positive side, found by rid or by side and position. Skill and item checks load a combat_apply
 * row and pass it to CheckTarget, which first matches the dead-or-alive requirement and then the
 * target kind. EndAnimation advances the shared combat state and redraws the UI.
 */
using Logic.LPC;

namespace Logic
{
    // 战斗: 登录时随存档到来的战斗数据, 战斗者 (有 side 阵营与 position 站位的角色), 等待指令者, 技能的目标
    public static class CombatM
    {
        public static Dbase dbase = new Dbase(new LPCMapping());

        public static Property GetFighter(string rid)
        {
            Property ob = Rid.FindObjectByRid(rid);
            // A side of 0 or none marks a non-fighter, giving null.
            return ob != null && ob.Query<int>("side") > 0 ? ob : null;
        }

        public static Char GetFighter(int side, int pos)
        {
            foreach (Property ob in Rid.objects.Values)
                if (ob is Char && ob.Query<int>("side") == side && ob.Query<int>("position") == pos)
                    return (Char)ob;
            return null;
        }

        // 等待指令的战斗者
        public static Property GetInputFor()
        {
            return GetFighter(dbase.Query<string>("input_for"));
        }

        public static bool IsActAsAttacker(Char fighter)
        {
            return fighter.Query<int>("side") == dbase.Query<int>("attacker_side");
        }

        public static bool CheckApplySkill(int skillId, Property source, Char target)
        {
            return CheckTarget(GameConfig_combat_apply.instance.FindByKey("skill_id", skillId), source, target);
        }

        // 只能对自己用的技能
        public static bool CheckApplyMyselfOnly(int skillId, Property source)
        {
            IRow row = GameConfig_combat_apply.instance.FindByKey("skill_id", skillId);
            return row != null && row.Query<string>("target") == "self";
        }

        // 技能或道具的行能否用于 target: target 为 enemy 敌方、friend 己方、self 自己; died 为 1 只对倒下的, 否则只对活着的
        public static bool CheckTarget(IRow row, Property source, Char target)
        {
            // Example: a row with died 1 accepts only targets with the DIED flag, a row with died
            // 0 only those without it; a missing row is rejected.
            if (row == null || target.status.CheckStatus("DIED") != (row.Query<int>("died") == 1))
                return false;
            switch (row.Query<string>("target"))
            {
                case "enemy":
                    return target.Query<int>("side") != source.Query<int>("side");
                case "friend":
                    return target.Query<int>("side") == source.Query<int>("side");
                case "self":
                    // Compares object identity, not rid.
                    return target == source;
            }
            // Unknown target kinds are rejected.
            return false;
        }

        // 回合的动画放完: 从播放 (状态 2) 回到等待指令 (状态 3)
        public static void EndAnimation()
        {
            if (FighterController.currState != 2)
                return;
            FighterController.currState = 3;
            // Preloaded effects are cleared before the UI redraws in state 3.
            EffectPreLoader.Clear();
            CombatUI.DrawByState(3);
        }
    }
}
