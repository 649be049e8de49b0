// 宿主的场景: 各场景在 Unity 里摆好的物体。
using System;
using System.IO;
using Logic;
using Logic.LPC;
using UnityEngine;

public static class Screens
{
    public const string Names = "combat city";

    public static GameServer server;

    public static bool Has(string screen)
    {
        return Array.IndexOf(Names.Split(' '), screen) >= 0;
    }

    // 第一个场景登录, 然后摆好 screen 的物体
    public static void Open(string screen, string save)
    {
        Host.Reset();
        if (save == null)
            save = Path.Combine(AppContext.BaseDirectory, File.Exists(Path.Combine(AppContext.BaseDirectory, screen + ".lpc")) ? screen + ".lpc" : "save.lpc");
        server = GameServer.Connect(File.ReadAllText(save));
        new GameObject("App").AddComponent<App>().account = "player";
        for (int i = 0; i < 10 && !ME.isInGame; i++)
            Host.RunFrame();
        switch (screen)
        {
            case "combat":
                Combat();
                break;
            case "city":
                City();
                break;
        }
        Host.RunFrame();
    }

    // msg NAME LPC: 服务器推送消息
    public static bool Command(string[] w)
    {
        if (w[0] != "msg")
            return false;
        server.Push(w[1], LPCRestoreString.RestoreFromString(string.Join(" ", w, 2, w.Length - 2)));
        Shell.Wait(Host.frameStep);
        return true;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        GameObject go = new GameObject(name);
        if (parent != null)
            go.transform.parent = parent.transform;
        return go;
    }

    private static void Combat()
    {
        GameObject cam = new GameObject("CombatCamera");
        cam.AddComponent<Camera>().orthographicSize = 3.75f;
        cam.AddComponent<MotionBlur>();
        cam.AddComponent<CombatCameraSizeCtr>();
        GameObject ui = Child(null, "Model");
        foreach (string name in new string[] { "BackButton", "Menu", "SkillUI", "Shortcut", "Cursor" })
        {
            GameObject part = Child(ui, name);
            part.AddComponent<UILabel>().text = name;
            part.SetActive(false);
        }
        Child(null, "scenario");
        GameObject center = Child(null, "center");
        Child(center, "attacker");
        Child(center, "defenser");
        Child(center, "battlefield");
        Child(null, "CloseUpCamera").AddComponent<Camera>().enabled = false;
        GameObject bg = Child(null, "background");
        bg.transform.localScale = new Vector3(10.24f, 7.68f, 1f);
        bg.AddComponent<MeshRenderer>();
        bg.AddComponent<CombatBackground>();
        Child(null, "Giveup").AddComponent<CombatGiveup>();
        GameObject loader = Child(null, "CombatLoader");
        loader.AddComponent<ModelPreLoader>();
        loader.AddComponent<CombatLoader>();
    }

    private static void City()
    {
        GameObject map = Child(null, "地图");
        Map m = map.AddComponent<Map>();
        m.ground = Child(map, "ground").transform;
        m.building = Child(map, "building").transform;
        m.mask = Child(map, "mask").transform;
        GameObject tex = Child(map, "地图贴图");
        tex.SetActive(false);
        tex.AddComponent<MapTextureEditor>().GetComponent<MapTextureLoader>().path = "Textures/map/city";
        GameObject effects = Child(map, "地图特效");
        effects.SetActive(false);
        effects.AddComponent<MapEffectEditor>().effects = new string[] { "EffectPrefabs/ep_map_fire|1.5&0&-2|0&90&0|2&2&2" };
        effects.SetActive(true);
    }
}
