/*
 * Polls the static rid each frame and refreshes the info panel only when it differs from the rid
 * last shown.
 */
using Logic;
using UnityEngine;

// 信息面板上显示 rid 所指的战斗者, 面板随之滑入; rid 为空时清空
public class CombatFighterInfo : MonoBehaviour
{
    public static string rid = string.Empty;

    private string shown = string.Empty;

    void Update()
    {
        if (rid == shown)
            return;
        shown = rid;
        Property fighter = CombatM.GetFighter(rid);
        GetComponent<ScrollInfoPanel>().UpdateText(fighter == null ? string.Empty : fighter.GetName());
        // An empty or unknown rid clears the text without playing the panel's slide.
        if (fighter != null)
            transform.parent.GetComponent<MoveLine>().Play();
    }
}
