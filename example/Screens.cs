// 宿主的场景: 各场景在 Unity 里摆好的物体。
using System;
using UnityEngine;

public static class Screens
{
    public const string Names = "combat";

    public static bool Has(string screen)
    {
        return Array.IndexOf(Names.Split(' '), screen) >= 0;
    }

    public static void Open(string screen, string save)
    {
        Host.Reset();
        switch (screen)
        {
            case "combat":
                Combat();
                break;
        }
        Host.RunFrame();
    }

    // 场景特有的命令 (msg 等)
    public static bool Command(string[] w)
    {
        return false;
    }

    private static void Combat()
    {
        GameObject cam = new GameObject("CombatCamera");
        cam.AddComponent<Camera>().orthographicSize = 3.75f;
        cam.AddComponent<MotionBlur>();
        cam.AddComponent<CombatCameraSizeCtr>();
    }
}
