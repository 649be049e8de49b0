/*
 * Shows the object's description lines, built for the current player's rid, joined one per line in
 * the panel's first label.
 */
using Logic;
using UnityEngine;

// 魔器的升级面板 (prefabs/DevilEquip/ui_DevilEquip): 显示魔器的说明
public class DevilEquip : MonoBehaviour
{
    public void SetDevilEquip(string rid)
    {
        GetComponentInChildren<UILabel>().text = string.Join("\n", PropertyDescM.GetDesc(Rid.FindObjectByRid(rid), ME.GetRid()).ToArray());
    }
}
