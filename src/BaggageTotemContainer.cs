/*
 * GetLevByEquipPos reads totem/<pos> from the object whose rid is BaggageUI.player. ItemLostFocus
 * hides every item's selection frame.
 */
using Logic;
using UnityEngine;

// 图腾栏: 角色各装备位的图腾等级 ("totem/位置")
public class BaggageTotemContainer : MonoBehaviour
{
    public static int GetLevByEquipPos(string pos)
    {
        return Rid.FindObjectByRid(BaggageUI.player).Query<int>("totem/" + pos);
    }

    public void ItemLostFocus()
    {
        foreach (BaggageItem it in GetComponentsInChildren<BaggageItem>())
            it.selected = false;
    }
}
