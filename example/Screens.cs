// 宿主的场景: 各场景在 Unity 里摆好的物体。
using System;
using System.IO;
using System.Reflection;
using Logic;
using Logic.LPC;
using UnityEngine;

public static class Screens
{
    public const string Names = "combat city bag";

    public static GameServer server;

    public static bool Has(string screen)
    {
        return Array.IndexOf(Names.Split(' '), screen) >= 0;
    }

    // 第一个场景登录, 然后摆好 screen 的物体
    public static void Open(string screen, string save)
    {
        Host.Reset();
        ME.isInGame = false;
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
            case "bag":
                Bag();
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

    // 背包: BaggageUI 与 BaggageContainerUI 在 Bag 上; 道具格在 Bag/Items 下, 翻页 Bag/Page, 角色 Bag/Players
    private static void Bag()
    {
        Child(Child(null, "新界面"), "全屏界面挂载点");
        GameObject bag = new GameObject("Bag");
        BaggageUI ui = bag.AddComponent<BaggageUI>();
        foreach (FieldInfo f in typeof(BaggageUI).GetFields())
        {
            if (f.FieldType != typeof(Texture))
                continue;
            Texture t = new Texture();
            t.name = f.Name;
            f.SetValue(ui, t);
        }
        ui.info = GameObjectLoader.InstantiateLayer((GameObject)Resources.Load("prefabs/InfoPanel"), bag.transform).GetComponent<ScrollInfoPanel>();
        ui.info.name = "Info";
        ui.wealth = Child(bag, "Wealth").AddComponent<UILabel>();
        ui.wealth.gameObject.AddComponent<UITexture>();
        ui.btc = Child(bag, "Totem").AddComponent<BaggageTotemContainer>();
        ui.bec = Child(bag, "Equip").AddComponent<BaggageEquipContainer>();
        Child(bag, "Players").AddComponent<PlayerSelector>();
        GameObject grid = Child(bag, "Items");
        GameObject item = Child(grid, "Item");
        BaggageItem bi = item.AddComponent<BaggageItem>();
        item.AddComponent<CButton>();
        item.AddComponent<BoxCollider>();
        Child(item, "Name").AddComponent<UILabel>();
        bi.colorOb = Child(item, "Color").AddComponent<UISprite>();
        bi.selectOb = Child(item, "Select");
        bi.selectOb.AddComponent<UITexture>().mainTexture = new Texture();
        bi.selectOb.GetComponent<UITexture>().mainTexture.name = "选中";
        bi.selectOb.SetActive(false);
        GameObject page = Child(bag, "Page");
        foreach (string arrow in new string[] { "Left", "Right" })
        {
            GameObject a = Child(page, arrow);
            a.AddComponent<UILabel>().text = arrow == "Left" ? "<" : ">";
            a.AddComponent<CButton>();
        }
        BaggageContainerUI c = bag.AddComponent<BaggageContainerUI>();
        c.grid = grid.AddComponent<UIGrid>();
        c.pageSwitch = page.AddComponent<BaggagePageSwitch>();
        c.pageSwitch.container = c;
        c.items.Add(bi);
        for (int i = 1; i < 12; i++)
            c.items.Add(null);
    }
}
