/*
 * Sorts objects into kinds by reading their own dbase fields. Equipment kinds come from the name
 * EquipM gives for equip_type, and other kinds come from flag fields. Base data for a class is
 * rebuilt by parsing the serialized dbase column of the matching item or ios_pet config row.
 */
using Logic;
using Logic.LPC;

// 对象的种类与类的基础数据
public static class PropertyM
{
    // 装备: 有装备类型, 魔器除外
    public static bool IsEquipment(Property p)
    {
        return p.Query<int>("equip_type") > 0 && !IsDevilEquip(p);
    }

    public static bool IsBookEquip(Property p)
    {
        return EquipTypeName(p) == "BOOK";
    }

    public static bool IsGemEquip(Property p)
    {
        return EquipTypeName(p) == "GEM";
    }

    public static bool IsDevilEquip(Property p)
    {
        return EquipTypeName(p) == "DEVIL_ITEM";
    }

    /// <summary>
    /// The BOOK, GEM and DEVIL_ITEM tests all compare this one name, so an object matches at most
    /// one of them.
    /// </summary>
    private static string EquipTypeName(Property p)
    {
        return EquipM.GetStringEquipTypeName(p.Query<int>("equip_type"));
    }

    public static bool IsGodEquip(Property p)
    {
        return p.GetGodEquipId() > 0;
    }

    public static bool IsCanSell(Property p)
    {
        // Sellable only when no_sell is exactly 0.
        return p.Query<int>("no_sell") == 0;
    }

    // 不能出售, 只能丢弃
    public static bool IsSpecialItem(Property p)
    {
        // Only the value 1 counts as special.
        return p.Query<int>("special") == 1;
    }

    // 宠物的技能书与特技书
    public static bool IsSkillBook(Property p)
    {
        // Either flag set to 1 is enough.
        return p.Query<int>("ios_skill_book") == 1 || p.Query<int>("ios_ex_skill_book") == 1;
    }

    // 带技能的道具 (战斗中使用), 技能书除外
    public static bool IsSkillItem(Property p)
    {
        return p.Query<int>("skill_id") > 0 && !IsSkillBook(p);
    }

    // 魂石
    public static bool IsStone(Property p)
    {
        return p.Query<int>("soul_stone") == 1;
    }

    // 道具类的基础数据 (item 表的 dbase)
    public static LPCValue BasicQuery(int classId, string path)
    {
        IRow row = GameConfig_item.FindByClassId(classId);
        // An unknown class id returns null here; QueryMonsterBase passes its row to Base without
        // such a check.
        return row == null ? null : Base(row).Query(path);
    }

    // 怪物 (宠物) 类的基础数据 (ios_pet 表的 dbase)
    public static Dbase QueryMonsterBase(int classId)
    {
        return Base(GameConfig_ios_pet.instance.FindByKey("class_id", classId));
    }

    private static Dbase Base(IRow row)
    {
        // The dbase string is parsed again on every call, and the mapping is wrapped in a new
        // Dbase each time.
        return new Dbase(LPCRestoreString.RestoreFromString(row.Query<string>("dbase")).AsMapping);
    }
}
