/*
 * Looks up god equipment rows by id. GetEquipRID returns the rid of the first object on baggage
 * page 1 whose god equipment id matches, or null when none does.
 */
using Logic;

// 奇迹: 神器 (god_equip 表: id, god_rank)
public static class MiracleM
{
    public static IRow GetGodEquipFromId(int godId)
    {
        return GameConfig_god_equip.instance.FindByKey("id", godId);
    }

    // 背包中这件神器的 rid
    public static string GetEquipRID(int godId)
    {
        foreach (Property p in ME.user.baggage.GetPageCarry(1).Values)
            if (p.GetGodEquipId() == godId)
                return p.GetRid();
        return null;
    }
}
