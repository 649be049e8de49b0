// 宿主的场景: 各场景在 Unity 里摆好的物体。
using System;
using System.IO;
using System.Reflection;
using Logic;
using Logic.LPC;
using UnityEngine;

public static class Screens
{
    /// <summary>
    /// Has splits this string on spaces and needs an exact word, so "bag" is accepted and "ba" is
    /// not. Main also prints the string in its usage line.
    /// </summary>
    public const string Names = "combat city crosswar bag newbie";

    /// <summary>
    /// Each Open sets this from the save text. Command pushes through it, so msg needs Open to have
    /// run first.
    /// </summary>
    public static GameServer server;

    public static bool Has(string screen)
    {
        return Array.IndexOf(Names.Split(' '), screen) >= 0;
    }

    // 第一个场景登录, 然后摆好 screen 的物体
    public static void Open(string screen, string save)
    {
        // Order matters here. The host is reset and ME.isInGame cleared, then the save is loaded
        // into a new GameServer, then App's Start logs in as player during the frames below. Only
        // after that are the screen's objects placed, since several of them read the logged-in rid
        // (ME.GetRid) when built or woken.
        Host.Reset();
        ME.isInGame = false;
        if (save == null)
            save = Path.Combine(AppContext.BaseDirectory, screen + ".lpc");
        server = GameServer.Connect(File.ReadAllText(save));
        new GameObject("App").AddComponent<App>().account = "player";
        // At most ten frames run while waiting for the login to set ME.isInGame. If it never does,
        // the screen is still built.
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
            case "crosswar":
                CrossWar();
                break;
            case "bag":
                Bag();
                break;
            case "newbie":
                Newbie();
                break;
        }
        Host.RunFrame();
    }

    // msg NAME LPC: 服务器推送消息
    public static bool Command(string[] w)
    {
        if (w[0] != "msg")
            return false;
        // w[1] is the message name. The remaining words are joined back with single spaces and
        // parsed as one LPC value, e.g. msg MSG_DISAPPEAR ([ "rid" : "x" ]) pushes MSG_DISAPPEAR
        // with that mapping.
        server.Push(w[1], LPCRestoreString.RestoreFromString(string.Join(" ", w, 2, w.Length - 2)));
        // Shell.Wait then runs for Host.frameStep, so the pushed message can be handled before the
        // next command.
        Shell.Wait(Host.frameStep);
        return true;
    }

    private static GameObject Child(GameObject parent, string name)
    {
        // The new object goes under parent when one is given and stays at the scene root
        // otherwise. Game code finds these objects by name (GameObject.Find("Model"),
        // transform.Find("Left")), so the names here must match.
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
        cam.AddComponent<ShakeCtr>();
        GameObject ui = Child(null, "Model");
        // Five UI parts under Model, each labelled with its own name and left inactive.
        // CCursor.Clear looks up Cursor under Model by these names.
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
        GameObject closeUp = Child(null, "CloseUpCamera");
        closeUp.AddComponent<Camera>().enabled = false;
        closeUp.AddComponent<ShakeCtr>();
        GameObject bg = Child(null, "background");
        bg.transform.localScale = new Vector3(10.24f, 7.68f, 1f);
        bg.AddComponent<MeshRenderer>();
        bg.AddComponent<CombatBackground>();
        Child(null, "Giveup").AddComponent<CombatGiveup>();
        GameObject loader = Child(null, "CombatLoader");
        loader.AddComponent<ModelPreLoader>();
        loader.AddComponent<EffectPreLoader>();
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
        // This object stays inactive for the rest of the build. GetComponent expects a
        // MapTextureLoader to be present once MapTextureEditor is added, and it sets that loader's
        // path.
        tex.SetActive(false);
        tex.AddComponent<MapTextureEditor>().GetComponent<MapTextureLoader>().path = "Textures/map/city";
        GameObject effects = Child(map, "地图特效");
        // The object is deactivated so the components added to it wake only when it is activated
        // again below. Unity delays Awake and OnEnable on an inactive object until activation, so
        // effects is already set by then.
        effects.SetActive(false);
        effects.AddComponent<MapEffectEditor>().effects = new string[] { "EffectPrefabs/ep_map_fire|1.5&0&-2|0&90&0|2&2&2" };
        effects.SetActive(true);
        Child(null, "新界面");
        GameObject models = Child(null, "模型");
        Child(models, "模型相机").AddComponent<Camera>();
        Child(models, "模态相机").AddComponent<Camera>();
        GameObject player = Child(null, "玩家");
        player.AddComponent<ModelMoveCtr>();
        // The player model takes the logged-in rid, so this needs the login done in Open.
        Child(player, "model").AddComponent<UserGO>().rid = ME.GetRid();
        player.transform.position = new Vector3(800f, 500f, 0f);
        GameObject cam = Child(null, "相机");
        // This uses the same pattern as the effects object. The camera stays inactive while
        // FollowControllerInCity gets the Map's ground, building and mask and the extra background
        // camera, then it is activated.
        cam.SetActive(false);
        cam.AddComponent<Camera>();
        FollowControllerInCity follow = cam.AddComponent<FollowControllerInCity>();
        follow.ground = m.ground;
        follow.building = m.building;
        follow.mask = m.mask;
        follow.otherCameras = new Camera[] { Child(null, "背景相机").AddComponent<Camera>() };
        cam.SetActive(true);
        Child(null, "NPC").AddComponent<NpcLoader>();
    }

    // 跨服战: 三个菜单与其面板, 观战面板, 总决赛对阵图, 时间栏
    private static void CrossWar()
    {
        // Inside this method the name CrossWar means the method itself, so the class is reached
        // through global::. Its static flags are reset so a new build starts not fighting and on
        // selection 0.
        global::CrossWar.isFighting = false;
        global::CrossWar.selectIndex = 0;
        GameObject root = Child(null, "CrossWar");
        // root stays inactive until the end, so CrossWar and its children wake only after every
        // field below is wired.
        root.SetActive(false);
        global::CrossWar cw = root.AddComponent<global::CrossWar>();
        cw.returnTex = CwTex("return");
        cw.chatTex = CwTex("chat");
        cw.menuBtns = new System.Collections.Generic.List<GameObject>();
        cw.panels = new System.Collections.Generic.List<GameObject>();
        // Menu i pairs with Panel i through the shared index. Each button has a Label and a hidden
        // Selected mark, and every panel starts inactive.
        for (int i = 0; i < 3; i++)
        {
            GameObject btn = Child(root, "Menu" + i);
            btn.AddComponent<CButton>();
            CwLabel(btn, "Label");
            CwMark(btn, "Selected");
            cw.menuBtns.Add(btn);
            cw.panels.Add(Child(root, "Panel" + i));
            cw.panels[i].SetActive(false);
        }
        cw.timeLabel = CwLabel(root, "Time");

        // 总决赛对阵图
        CrossWarFinalMatch fm = cw.panels[1].AddComponent<CrossWarFinalMatch>();
        // Panel 1 receives the final bracket. Its labels, textures, win markers, server and line
        // slots and page buttons are all children of that panel.
        fm.title = CwLabel(cw.panels[1], "Title");
        fm.round = CwLabel(cw.panels[1], "Round");
        fm.pageLabel = CwLabel(cw.panels[1], "Page");
        fm.viewTex = CwTex("view");
        fm.gameTex = CwTex("game");
        fm.gemTex = CwTex("gem");
        fm.win1 = Child(cw.panels[1], "Win1");
        fm.win2 = Child(cw.panels[1], "Win2");
        CwLabel(fm.win1, "Label");
        CwLabel(fm.win2, "Label");
        fm.serverParent = Child(cw.panels[1], "Servers");
        // Eight server slots, each with a Name label and four hidden marks whose names are kept as
        // they stand. Seven line slots follow, each with hidden Up and Down marks.
        for (int i = 0; i < 8; i++)
        {
            GameObject server = Child(fm.serverParent, "Server" + i);
            CwLabel(server, "Name");
            foreach (string mark in new string[] { "Selected", "LookOn", "Gameble", "Lose" })
                CwMark(server, mark);
        }
        fm.linesParent = Child(cw.panels[1], "Lines");
        for (int i = 0; i < 7; i++)
        {
            GameObject line = Child(fm.linesParent, "Line" + i);
            CwMark(line, "Up");
            CwMark(line, "Down");
        }
        fm.pageUp = Child(cw.panels[1], "PageUp");
        fm.pageUp.AddComponent<CButton>();
        fm.pageDown = Child(cw.panels[1], "PageDown");
        fm.pageDown.AddComponent<CButton>();

        // 观战面板: 两队, 各有出战者与五名队员
        cw.crossFightingPanel = Child(root, "Fighting");
        // The fighting panel hangs under root beside the menus and stays inactive even after root
        // is activated.
        cw.crossFightingPanel.SetActive(false);
        CrossWarFight fight = cw.crossFightingPanel.AddComponent<CrossWarFight>();
        fight.title = CwLabel(cw.crossFightingPanel, "Title");
        fight.time = CwLabel(cw.crossFightingPanel, "Time");
        fight.round = CwLabel(cw.crossFightingPanel, "Round");
        // t = 1 builds team1 and t = 2 builds team2. Each team has a Server label, a Fighter with
        // Name, Level and Win labels and an Icon, and five Player slots with an Icon and a hidden
        // Dead mark.
        for (int t = 1; t <= 2; t++)
        {
            CrossWarFightTeam team = Child(cw.crossFightingPanel, "Team" + t).AddComponent<CrossWarFightTeam>();
            team.serverLabel = CwLabel(team.gameObject, "Server");
            team.fighter = Child(team.gameObject, "Fighter");
            foreach (string name in new string[] { "Name", "Level", "Win" })
                CwLabel(team.fighter, name);
            NGUITools.AddChild<UITexture>(team.fighter).name = "Icon";
            team.players = new System.Collections.Generic.List<GameObject>();
            for (int i = 0; i < 5; i++)
            {
                GameObject p = Child(team.gameObject, "Player" + i);
                NGUITools.AddChild<UITexture>(p).name = "Icon";
                CwMark(p, "Dead");
                team.players.Add(p);
            }
            if (t == 1)
                fight.team1 = team;
            else
                fight.team2 = team;
        }
        // Activating root last wakes CrossWar with all its fields set.
        root.SetActive(true);
    }

    private static UILabel CwLabel(GameObject parent, string name)
    {
        // NGUITools.AddChild makes a new child object that holds the label. Setting the
        // component's name renames that object, which is how lookups by name find it.
        UILabel label = NGUITools.AddChild<UILabel>(parent);
        label.name = name;
        return label;
    }

    private static Texture CwTex(string name)
    {
        Texture tex = new Texture();
        tex.name = name;
        return tex;
    }

    // 标记: 一张空白贴图, 先不显示
    private static void CwMark(GameObject parent, string name)
    {
        // The mark object and its texture both take the given name, and the mark starts hidden.
        UITexture mark = NGUITools.AddChild<UITexture>(parent);
        mark.name = name;
        mark.mainTexture = CwTex(name);
        mark.gameObject.SetActive(false);
    }

    // 背包: BaggageUI 与 BaggageContainerUI 在 Bag 上; 道具格在 Bag/Items 下, 翻页 Bag/Page, 角色 Bag/Players
    private static void Bag()
    {
        Child(Child(null, "新界面"), "全屏界面挂载点");
        GameObject bag = new GameObject("Bag");
        // BaggageUI wakes as soon as it is added to this active object and sets instance and
        // player from ME.GetRid(), so the login must be done by now.
        BaggageUI ui = bag.AddComponent<BaggageUI>();
        // Reflection fills every public Texture field of BaggageUI with a Texture named after the
        // field, e.g. btClose gets a Texture named btClose. The static instance and player fields
        // have other types and are skipped.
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
        // The wealth object carries both a label and a texture because ShowWealth writes the
        // amount to the label and the icon to the texture on the same object.
        ui.wealth.gameObject.AddComponent<UITexture>();
        ui.btc = Child(bag, "Totem").AddComponent<BaggageTotemContainer>();
        ui.bec = Child(bag, "Equip").AddComponent<BaggageEquipContainer>();
        Child(bag, "Players").AddComponent<PlayerSelector>();
        GameObject grid = Child(bag, "Items");
        GameObject item = Child(grid, "Item");
        // There is one real cell under Items. It has a name label, a quality sprite and a hidden
        // selection frame whose texture is named 选中.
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
            // Left shows < and Right shows >. BaggagePageSwitch finds both by these names in its
            // Start.
            a.AddComponent<UILabel>().text = arrow == "Left" ? "<" : ">";
            a.AddComponent<CButton>();
        }
        BaggageContainerUI c = bag.AddComponent<BaggageContainerUI>();
        c.grid = grid.AddComponent<UIGrid>();
        c.pageSwitch = page.AddComponent<BaggagePageSwitch>();
        c.pageSwitch.container = c;
        c.items.Add(bi);
        // One real cell plus eleven null entries makes twelve, the same count as
        // BaggagePageSwitch.PAGE_SIZE.
        for (int i = 1; i < 12; i++)
            c.items.Add(null);
    }

    // 新手剧情: 界面 (主界面、RightMenu、顶部菜单、聊天栏), 两段序幕, 副本地图与房间, 玩家与黑市的人, 演出与第 21 步
    private static void Newbie()
    {
        Application.loadedLevelName = "Pathing";
        GameObject ui = Child(null, "新界面");
        GameObject main = Child(ui, "主界面");
        Child(main, "Label").AddComponent<UILabel>().text = "主界面";
        // The chat bar sits at 主界面/Panel/ChatUI/Panel/聊天栏 and starts hidden.
        GameObject chat = Child(Child(Child(Child(main, "Panel"), "ChatUI"), "Panel"), "聊天栏");
        Child(chat, "Label").AddComponent<UILabel>().text = "聊天栏";
        chat.SetActive(false);
        Child(Child(ui, "RightMenu"), "Label").AddComponent<UILabel>().text = "RightMenu";
        GameObject top = Child(ui, "TopMenu");
        Child(top, "Label").AddComponent<UILabel>().text = "TopMenu";
        top.AddComponent<NewbieTopMenu>();

        GameObject map = Child(null, "副本地图");
        Child(map, "格子");
        Child(map, "格子遮罩(整体)");
        Child(map, "地图相机").AddComponent<Camera>().orthographicSize = 3f;
        // Three rooms are built. 720001 at (0,0) and 720002 at (3,0) start hidden, and 710006 at
        // (2,1) is shown.
        Room(map, 720001, new Vector3(0f, 0f, 0f), false);
        Room(map, 720002, new Vector3(3f, 0f, 0f), false);
        Room(map, 710006, new Vector3(2f, 1f, 0f), true);
        // TaskInstanceMap is added after the rooms, so when it wakes on this active object the
        // room children already exist.
        map.AddComponent<TaskInstanceMap>();

        GameObject player = Child(null, "玩家");
        player.transform.position = new Vector3(1f, 1f, 0f);
        // The model is instantiated under 玩家, turned 180 degrees about Y, and given the logged-in
        // rid and that rid's model id.
        UserGO me = GameObjectLoader.Instantiate(Resources.Load("Models/newbie_user") as GameObject, player.transform).AddComponent<UserGO>();
        me.transform.localEulerAngles = new Vector3(0f, 180f, 0f);
        me.rid = ME.GetRid();
        me.modelID = ModelM.GetModelID(me.rid);
        GameObject npcs = Child(null, "NPC");
        // The position is set on the parent of the object NpcGO.Create returns.
        NpcGO.Create("n1", npcs.transform, Resources.Load("Models/newbie_soldier") as GameObject).transform.parent.position = new Vector3(0.8f, 1.2f, 0f);
        NpcGO.Create("n2", npcs.transform, Resources.Load("Models/newbie_soldier") as GameObject).transform.parent.position = new Vector3(0.8f, 0.8f, 0f);
        GameObject show = Child(null, "演出");
        show.AddComponent<NewbieStart_LookAround>();
        show.AddComponent<NewbieStart_MoveSolider>();
        Child(null, "新手21").AddComponent<NewbieStep21>();

        MoveLine up, down;
        NGUI_Fade mask;
        // up, down and mask are out variables reused by both calls. Each prologue's values are
        // copied into its script before the next call overwrites them. 新手2 uses label keys 1 to 4
        // and gets a background, and 新手3 uses keys 5 to 8.
        NewbieStart2 s2 = Prologue(ui, "新手2", 1, out up, out down, out mask).AddComponent<NewbieStart2>();
        s2.up = up;
        s2.down = down;
        s2.mask = mask;
        s2.appearEffect = Resources.Load("EffectPrefabs/ep_appear") as GameObject;
        NewbieStart3 s3 = Prologue(ui, "新手3", 5, out up, out down, out mask).AddComponent<NewbieStart3>();
        s3.up = up;
        s3.down = down;
        s3.mask = mask;
    }

    // 房间 rno 与其驻点 1
    private static void Room(GameObject map, int rno, Vector3 pos, bool shown)
    {
        GameObject room = Child(map, rno.ToString());
        // Every room gets one stop point named 1 at local (0.07, 0.12).
        Child(Child(room, "驻点"), "1").transform.localPosition = new Vector3(0.07f, 0.12f, 0f);
        room.transform.localPosition = pos;
        room.SetActive(shown);
    }

    // 一段序幕的物体: 上下幕线, 遮罩, 四行字 (L 的 NewbieStart_Label_<first>..), 第一段带背景
    private static GameObject Prologue(GameObject ui, string name, int first, out MoveLine up, out MoveLine down, out NGUI_Fade mask)
    {
        // The object is built inactive and activated at the end, so its components wake with their
        // fields set. The caller's NewbieStart2 or NewbieStart3 is added afterwards, to the active
        // object.
        GameObject go = Child(ui, name);
        go.SetActive(false);
        up = Child(go, "上幕").AddComponent<MoveLine>();
        // The upper curtain starts at y 500, and its end and stop positions are both y 300. The
        // lower curtain mirrors it, going from -500 to -300.
        up.transform.localPosition = up.startPos = new Vector3(0f, 500f, 0f);
        up.endPos = up.stopPos = new Vector3(0f, 300f, 0f);
        down = Child(go, "下幕").AddComponent<MoveLine>();
        down.transform.localPosition = down.startPos = new Vector3(0f, -500f, 0f);
        down.endPos = down.stopPos = new Vector3(0f, -300f, 0f);
        mask = Child(go, "遮罩").AddComponent<NGUI_Fade>();
        mask.gameObject.AddComponent<UITexture>().mainTexture = Resources.Load("Textures/newbie/mask") as Texture;
        NewbieStart_Label label = go.AddComponent<NewbieStart_Label>();
        label.label1 = Child(go, "Label1").AddComponent<UILabel>();
        label.label2 = Child(go, "Label2").AddComponent<UILabel>();
        label.label3 = Child(go, "Label3").AddComponent<UILabel>();
        label.label4 = Child(go, "Label4").AddComponent<UILabel>();
        // These are four consecutive keys from first, e.g. first = 5 gives NewbieStart_Label_5 to
        // NewbieStart_Label_8. Only first = 1 gets the start background.
        label.str1 = "NewbieStart_Label_" + first;
        label.str2 = "NewbieStart_Label_" + (first + 1);
        label.str3 = "NewbieStart_Label_" + (first + 2);
        label.str4 = "NewbieStart_Label_" + (first + 3);
        if (first == 1)
        {
            label.startBg = Child(go, "背景");
            label.startBg.AddComponent<UITexture>().mainTexture = Resources.Load("Textures/newbie/start_bg") as Texture;
        }
        go.AddComponent<NewbieStart_Scale>();
        go.SetActive(true);
        return go;
    }
}
