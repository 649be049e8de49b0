/*
 * Shows or hides the SkillUI child of the object named Model, looking both up again on every call.
 */
using UnityEngine;

// 战斗中的技能选择 (界面 Model 下的 SkillUI)
public static class CombateSkillUI
{
    public static void Show()
    {
        U3DUtil.FindChild(GameObject.Find("Model"), "SkillUI").SetActive(true);
    }

    public static void Hide()
    {
        U3DUtil.FindChild(GameObject.Find("Model"), "SkillUI").SetActive(false);
    }
}
