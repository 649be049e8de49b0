/*
 * Each getter looks up the row by id in the skill or ex_skill table again and reads a single
 * column. There is no cache, so a changed table shows up on the next call.
 */
using System.Collections.Generic;
using Logic;
using Logic.LPC;

// 技能 (skill 表) 与宠物特技 (ex_skill 表)
public static class SkillM
{
    // 按等级的技能书等级名
    public static string[] skillLevelDesc = ("," + L.SkillM_1).Split(',');

    // 技能类型的排序号
    public static Dictionary<string, int> findIdByType = new Dictionary<string, int>()
    {
        { "attack", 1 }, { "magic", 2 }, { "assist", 3 }
    };

    /// <summary>
    /// Finds the row in the skill table whose id matches.
    /// </summary>
    private static IRow Skill(int skillId)
    {
        return GameConfig_skill.instance.FindByKey("id", skillId);
    }

    /// <summary>
    /// Finds the row in the ex_skill table whose id matches.
    /// </summary>
    private static IRow ExSkill(int exSkillId)
    {
        return GameConfig_ex_skill.instance.FindByKey("id", exSkillId);
    }

    public static string GetSkillName(int skillId)
    {
        return Skill(skillId).Query<string>("name");
    }

    public static string GetSkillType(int skillId)
    {
        return Skill(skillId).Query<string>("type");
    }

    // 技能的属性系, 如 "火系", 或 "全属性"、"成长"
    public static string GetAttribDesc(int skillId)
    {
        return Skill(skillId).Query<string>("attrib");
    }

    public static string GetExSkillName(int exSkillId)
    {
        return ExSkill(exSkillId).Query<string>("name");
    }

    public static string GetExSkillColor(int exSkillId)
    {
        // Gives the NGUI color tag for the skill's color value.
        return ColorLPC.GetNGUIColor(ExSkill(exSkillId).Query<int>("color"));
    }

    public static int GetExSkillLearnPoint(int exSkillId)
    {
        return ExSkill(exSkillId).Query<int>("learn_point");
    }

    public static int GetExSkillUpgradeCost(int exSkillId)
    {
        return ExSkill(exSkillId).Query<int>("upgrade_cost");
    }

    // 与之冲突的特技 ("conflict": 以逗号分隔)
    public static List<int> GetExSkillConflictID(int exSkillId)
    {
        List<int> ids = new List<int>();
        // Example: "12,,15" gives [12, 15]; empty parts are skipped.
        foreach (string id in ExSkill(exSkillId).Query<string>("conflict").Split(','))
            if (id.Length > 0)
                ids.Add(int.Parse(id));
        return ids;
    }

    // 宠物已有的特技 ("ex_skills")
    public static List<int> GetPetExSkillID(Char pet)
    {
        List<int> ids = new List<int>();
        // A pet without ex_skills gives an empty list.
        LPCValue skills = pet.Query("ex_skills");
        if (skills != null)
            foreach (LPCValue id in skills.AsArray)
                ids.Add(id.AsInt);
        return ids;
    }
}
