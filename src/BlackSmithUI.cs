/*
 * Shows the item's description lines for the logged-in player, one per line, in a label on a new
 * BlackSmithUI object.
 */
using Logic;
using UnityEngine;

// 铁匠铺的改造面板: 显示要改造的装备
public static class BlackSmithUI
{
    public static void ShowPanel(string rid)
    {
        UILabel text = NGUITools.AddChild<UILabel>(new GameObject("BlackSmithUI"));
        text.text = string.Join("\n", PropertyDescM.GetDesc(Rid.FindObjectByRid(rid), ME.GetRid()).ToArray());
    }
}
