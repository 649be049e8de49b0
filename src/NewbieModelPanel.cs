/*
 * Creates the camera on a new GameObject the first time ShowModel runs; later calls only turn that
 * same camera on or off.
 */
using UnityEngine;

// 界面之上显示模型与特效的相机
public static class NewbieModelPanel
{
    private static Camera panel;

    public static void ShowModel(bool show = true)
    {
        if (panel == null)
            panel = new GameObject("NewbieModelPanel").AddComponent<Camera>();
        panel.enabled = show;
    }
}
