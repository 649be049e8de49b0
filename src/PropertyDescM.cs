/*
 * Builds the description lines for objects and works out book and devil item costs; every cost is
 * a fixed multiple of the level.
 */
using System.Collections.Generic;
using Logic;

// 对象的说明与升降级的花费
public static class PropertyDescM
{
    // 说明: 带品质颜色的名字与数量, 然后是道具的 desc
    public static List<string> GetDesc(Property p, string viewerRid)
    {
        List<string> lines = new List<string>();
        // The color tag comes first and [-] closes it after the name. The amount is added only
        // above 1, e.g. three of an item ends with " x3".
        lines.Add(ColorLPC.GetNGUIColor(p.Query<int>("color")) + p.GetName() + "[-]" + (p.GetAmount() > 1 ? " x" + p.GetAmount() : string.Empty));
        if (p.Query("desc") != null)
            lines.Add(p.Query<string>("desc"));
        return lines;
    }

    // 技能书: 技能名 (等级与名字, color 时带品质颜色) 与分解所得的技能点 (等级 × 20)
    public static List<string> GetSkillBookDesc(int classId, Dbase dbase, bool color, bool detail)
    {
        int level = dbase.Query<int>("skill_level");
        // skillLevelDesc is looked up by the level itself; its first entry is empty, so level 1
        // gets the first name from the text.
        string name = SkillM.skillLevelDesc[level] + SkillM.GetSkillName(dbase.Query<int>("skill_id"));
        if (color)
            name = ColorLPC.GetNGUIColor(dbase.Query<int>("color")) + name;
        // Returns two lines: the name, then the skill points as text, e.g. level 3 gives "60".
        return new List<string>(new string[] { name, (level * 20).ToString() });
    }

    // 宠物学技能书消耗的成长点
    public static int GetExpendGrowthPoint(int skillLevel, Char pet)
    {
        // Example: skill level 4 costs 40 growth points.
        return skillLevel * 10;
    }

    // 书升一级: 职业点, 3 级起另可用钻石
    public static void GetBookEquipUpgradeCost(int level, out int lineageCost, out int gemCost)
    {
        lineageCost = level * 100;
        // Example: level 2 costs 200 lineage and no gems; level 3 costs 300 lineage and 30 gems.
        gemCost = level >= 3 ? level * 10 : 0;
    }

    public static void GetBookEquipDownCost(int level, out int cost)
    {
        // Example: level 5 costs 100.
        cost = level * 20;
    }

    public static void GetDevilEquipUpgradeCost(int level, out int essenceCost, out int lineageCost)
    {
        // Example: level 2 costs 10 essence and 100 lineage.
        essenceCost = level * 5;
        lineageCost = level * 50;
    }
}
