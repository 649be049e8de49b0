/*
 * Reads a character's lineage mapping and lineage table fields; an object must exist for the rid.
 */
using Logic;
using Logic.LPC;

// 职业系: 角色的 "lineage" (职业系 id → 等级), lineage 表的名字与稀有度
public static class LineageM
{
    public static LPCValue GetLineage(string rid)
    {
        return Rid.FindObjectByRid(rid).Query("lineage");
    }

    public static int GetLineageLevel(string rid, int lineageId)
    {
        return Rid.FindObjectByRid(rid).Query<int>("lineage/" + lineageId);
    }

    // 已学的职业系 (没有为 0)
    public static int GetLearnLineageId(string rid)
    {
        LPCValue lineage = GetLineage(rid);
        if (lineage != null)
            foreach (object id in lineage.AsMapping.Keys)
                return (int)id;
        return 0;
    }

    public static string GetLineageName(int lineageId)
    {
        // The lineage id must have a row in the table.
        return GameConfig_lineage.instance.FindByKey("id", lineageId).Query<string>("name");
    }

    public static int GetLineageRarity(int lineageId)
    {
        return GameConfig_lineage.instance.FindByKey("id", lineageId).Query<int>("rarity");
    }
}
