/*
 * Adds a text label under the fighter's controller object and starts a one-second coroutine, bound
 * to that label, that destroys it.
 */
using System.Collections;
using Logic;
using UnityEngine;

// 战斗者身上飘出的字, 一秒后消失
public static class CombatFontCtr
{
    public static void Show(string font, string rid)
    {
        UILabel label = NGUITools.AddChild<UILabel>(FighterController.FindController(CombatM.GetFighter(rid) as Char).gameObject);
        label.name = "font";
        label.text = font;
        // Binding the coroutine to the label ends it early if the label is destroyed first.
        Coroutine.DispatchService(Remove(label.gameObject), label.gameObject);
    }

    private static IEnumerator Remove(GameObject go)
    {
        yield return new WaitForMSeconds(1000);
        Object.Destroy(go);
    }
}
