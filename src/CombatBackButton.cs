/*
 * Shows or hides the combat back button by toggling the BackButton child of the scene object named
 * Model.
 */
using UnityEngine;

// 战斗中的返回按钮 (界面 Model 下的 BackButton)
public static class CombatBackButton
{
    public static void Show()
    {
        U3DUtil.FindChild(GameObject.Find("Model"), "BackButton").SetActive(true);
    }

    public static void Hide()
    {
        U3DUtil.FindChild(GameObject.Find("Model"), "BackButton").SetActive(false);
    }
}
