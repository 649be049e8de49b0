/*
 * ItemLostFocus hides the selection frame of every BaggageItem under this object.
 */
using UnityEngine;

// 装备栏: 角色穿着的装备
public class BaggageEquipContainer : MonoBehaviour
{
    public void ItemLostFocus()
    {
        foreach (BaggageItem it in GetComponentsInChildren<BaggageItem>())
            it.selected = false;
    }
}
