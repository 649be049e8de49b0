using UnityEngine;

// 选择战斗者的光标 (界面 Model 下的 Cursor)
public static class CCursor
{
    // 收起光标
    public static void Clear()
    {
        U3DUtil.FindChild(GameObject.Find("Model"), "Cursor").SetActive(false);
    }
}
