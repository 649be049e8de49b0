/*
 * Shows or hides the combat command menu by toggling the Menu child of the scene object named
 * Model.
 */
using UnityEngine;

// 战斗的指令菜单 (界面 Model 下的 Menu)
public static class CombatMenuController
{
    public static void Show()
    {
        U3DUtil.FindChild(GameObject.Find("Model"), "Menu").SetActive(true);
    }

    public static void Hide()
    {
        U3DUtil.FindChild(GameObject.Find("Model"), "Menu").SetActive(false);
    }
}
