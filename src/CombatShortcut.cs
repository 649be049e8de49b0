/*
 * Shows or hides the combat shortcut bar by toggling the Shortcut child of the scene object named
 * Model.
 */
using UnityEngine;

// 战斗的快捷栏 (界面 Model 下的 Shortcut)
public static class CombatShortcut
{
    public static void Show()
    {
        U3DUtil.FindChild(GameObject.Find("Model"), "Shortcut").SetActive(true);
    }

    public static void Hide()
    {
        U3DUtil.FindChild(GameObject.Find("Model"), "Shortcut").SetActive(false);
    }
}
