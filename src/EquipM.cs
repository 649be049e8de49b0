/*
 * Maps equip type numbers to names and builds a type's worn positions as page, type and slot
 * index; choosing a position scans all objects for one already holding each slot.
 */
using System.Collections.Generic;
using Logic;

// 装备类型: 类型名与穿戴的位置 ("141-类型-序号")
public static class EquipM
{
    private static Dictionary<int, string> names = new Dictionary<int, string>()
    {
        { 1, "WEAPON" }, { 5, "ARMOR" }, { 6, "CLOAK" }, { 23, "GEM" }, { 49, "DIABLO" }, { 50, "BOOK" }, { 70, "DEVIL_ITEM" }
    };

    public static string GetStringEquipTypeName(int equipType)
    {
        string name;
        // Unknown types give an empty string.
        return names.TryGetValue(equipType, out name) ? name : string.Empty;
    }

    // 此类装备可穿的位置: 宝石两个, 其余一个
    public static string[] GetBindInfo(int equipType)
    {
        string[] poses = new string[equipType == 23 ? 2 : 1];
        for (int i = 0; i < poses.Length; i++)
            poses[i] = ContainerConfig.EQUIP_PAGE + "-" + equipType + "-" + i;
        return poses;
    }

    // 穿在角色身上的位置: 先选空着的
    public static string SelectEquipPos(int equipType, string ownerRid)
    {
        string[] poses = GetBindInfo(equipType);
        foreach (string pos in poses)
        {
            bool used = false;
            // Every loaded object is checked, so cost grows with Rid.objects.
            foreach (Property ob in Rid.objects.Values)
                if (ob.Query<string>("owner") == ownerRid && ob.Query<string>("pos") == pos)
                    used = true;
            if (!used)
                return pos;
        }
        // When every slot is taken the first slot is returned anyway.
        return poses[0];
    }

    public static string GetPetEquipPos(int equipType, string petRid)
    {
        return SelectEquipPos(equipType, petRid);
    }
}
