/*
 * Picks the fighter object an effect hangs on, by the effect row's hung_style.
 */
using Logic;
using UnityEngine;

// 特效的挂点
public static class EffectM
{
    // hung_style 0 挂在源上, 1 挂在目标上
    public static GameObject FindEffectHung(Char source, Char target, IRow effectRow)
    {
        FighterController fc = FighterController.FindController(effectRow.Query<int>("hung_style") == 0 ? source : target);
        // Null when that fighter has no controller in the scene.
        return fc == null ? null : fc.gameObject;
    }
}
