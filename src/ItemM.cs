/*
 * Reads item names from basic properties and checks combat item targets through CombatM's target
 * rules.
 */
using Logic;

// 道具的规则
public static class ItemM
{
    public static string GetItemName(int classId)
    {
        return PropertyM.BasicQuery(classId, "name").AsString;
    }

    // 战斗中道具能否用于 target (GameConfig_combat_apply 中 class_id 的行)
    public static bool CheckApply(int classId, Property source, Char target)
    {
        // A class with no row is rejected.
        return CombatM.CheckTarget(GameConfig_combat_apply.instance.FindByKey("class_id", classId), source, target);
    }
}
