using System.Collections.Generic;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

public class BagTests
{
    private List<string> sent = new List<string>();
    private BaggageContainerUI bag;

    // 开背包 (bag.lpc), 记下之后发往服务器的命令
    private void Open()
    {
        Screens.Open("bag", null);
        bag = Shell.Find("Bag").GetComponent<BaggageContainerUI>();
        Communicate.SendFunc server = Communicate.server;
        Communicate.server = delegate(string cmd, object[] args)
        {
            sent.Add(cmd + "(" + string.Join(", ", args) + ")");
            server(cmd, args);
        };
    }

    private void Sent(params string[] cmds)
    {
        Assert.Equal(cmds, sent.ToArray());
        sent.Clear();
    }

    private static void Set(string rid, string path, string lpc)
    {
        Rid.FindObjectByRid(rid).Set(path, LPCRestoreString.RestoreFromString(lpc));
    }

    private int Slot(string rid)
    {
        return bag.items.FindIndex(delegate(BaggageItem it) { return it.rid == rid; });
    }

    // 选中道具, 不在这页就翻页 (不计重画发的 CmdMarkViewed)
    private void Select(string rid)
    {
        if (Slot(rid) < 0)
            Shell.Run("click Bag/Page/Left");
        if (Slot(rid) < 0)
            Shell.Run("click Bag/Page/Right");
        Shell.Run("click Bag/Items/" + Slot(rid));
        sent.RemoveAll(delegate(string cmd) { return cmd.StartsWith("CmdMarkViewed"); });
    }

    private void Use(string rid, string player)
    {
        Shell.Run("click Bag/Players/" + player);
        Select(rid);
        Press("btUse");
    }

    // 关闭以外的按钮: 贴图名, 不可用的前加 -, 花费跟在 : 后
    private static string Buttons()
    {
        string s = string.Empty;
        foreach (Transform t in Shell.Find("Bag/Info").transform)
        {
            UITexture tex = t.GetComponent<UITexture>();
            if (tex != null && tex.mainTexture.name != "btClose")
                s += (tex.alpha < 1f ? " -" : " ") + tex.mainTexture.name + (t.Find("Cost") == null ? "" : ":" + Text("Bag/Info/" + t.name + "/Cost"));
        }
        return s.Trim();
    }

    private static void Press(string tex)
    {
        foreach (Transform t in Shell.Find("Bag/Info").transform)
            if (t.GetComponent<UITexture>() != null && t.GetComponent<UITexture>().mainTexture.name == tex)
                Shell.Run("click Bag/Info/" + t.name);
    }

    private static string Text(string path)
    {
        return Shell.Find(path).GetComponentInChildren<UILabel>().text;
    }

    private string Names()
    {
        List<string> names = new List<string>();
        foreach (BaggageItem it in bag.items)
            names.Add(it.GetComponentInChildren<UILabel>().text);
        return string.Join("|", names.ToArray()).TrimEnd('|');
    }

    [Fact]
    public void PageShowsEquipmentFirstLocksPastTheSizeMarksNewAndTurns()
    {
        Open();
        Assert.Equal("剑士之书|红宝石|秘银甲|新手长剑|迪亚波罗之角|迪亚波罗之翼|迪亚波罗之尾|暴击特技书|火球术技能书|破旧包裹|勇者徽章|法师之书", Names());
        Shell.Run("click Bag/Page/Right");
        Assert.Equal("圣诞袜|火魂石 x12|属性果实|分裂糖果 x2|回复药水 x5|光明之冠|魔王之握", Names());
        Sent("CmdMarkViewed(({ \"i9\" }))");
        Assert.True(bag.items[7].GetComponent<BoxCollider>().enabled);
        Assert.False(bag.items[8].GetComponent<BoxCollider>().enabled);
        Assert.Equal("方形锁80", bag.items[11].colorOb.spriteName);
        Shell.Run("click Bag/Items/1");
        string shown = Shell.Show();
        Shell.Run("click Bag/Items/9");
        Assert.Equal(shown, Shell.Show());
        Shell.Run("click Bag/Page/Right");
        Shell.Run("click Bag/Page/Left");
        Sent("CmdMarkViewed(({ \"i2\" }))");
    }

    [Fact]
    public void SortTiesGoByLevelColourKsortRarityAndSkillType()
    {
        Open();
        Set("i16", "level_request", "10");
        Set("i15", "color", "196");
        Set("i17", "ksort", "-1");
        Set("i18", "class_id", "54507");
        Set("i18", "skill_id", "201");
        Property.Create(LPCRestoreString.RestoreFromString("([ \"rid\" : \"x1\", \"type\" : \"item\", \"owner\" : \"u1\", \"pos\" : \"1-0-19\", \"name\" : \"剑士书\", \"class_id\" : 52600, \"lineage_id\" : 1 ])").AsMapping);
        bag.Redraw();
        Assert.Equal("剑士之书|红宝石|秘银甲|新手长剑|迪亚波罗之尾|迪亚波罗之翼|迪亚波罗之角|勇者徽章|暴击特技书|破旧包裹|火球术技能书|法师之书", Names());
        Shell.Run("click Bag/Page/Right");
        Assert.StartsWith("剑士书|圣诞袜", Names());
    }

    [Fact]
    public void ButtonsFollowTheKindWithCostsAndShortAmountsDisabled()
    {
        Open();
        Assert.Equal("btEquip btBookup0:300 btBookup1:30 btBookdown:60", Buttons());
        Assert.Equal("500", Text("Bag/Wealth"));
        string[] cases = { "i5", "btSell btEquip btUpgrade btBookdown:50", "i14", "btSell btEquip btUse", "i6", "btGodEquip btSell",
                           "i7", "btSell btUse btRefine", "i10", "btSell btUse -btSynthetic:98" };
        for (int i = 0; i < cases.Length; i += 2)
        {
            Select(cases[i]);
            Assert.Equal(cases[i + 1], Buttons());
        }
        Assert.Equal("5000", Text("Bag/Wealth"));
        Set("i9", "amount", "9");
        Select("i9");
        Assert.Equal("btSell -btUse btRefine", Buttons());
        BlackSmithUIM.isOpen = true;
        Select("i2");
        BlackSmithUIM.isOpen = false;
        Assert.Equal("btSell btEquip btRemould", Buttons());
        Set("u1", "level", "19");
        Select("i3");
        Assert.Equal("btEquip", Buttons());
    }

    [Fact]
    public void SellAsksForValuableColoursAndStacksAndDropsSpecialItems()
    {
        Open();
        Select("i1");
        Press("btSell");
        Sent("CmdSellProperty(i1, 1)", "CmdRecordNewbieOperStep(500, BaggageEquip, Sell)");
        Select("i2");
        Press("btSell");
        Sent("CmdRecordNewbieOperStep(500, BaggageEquip, Sell)");
        Assert.Equal(string.Format(L.BaggageContainerUI_2, "[4f9ff0]", "秘银甲", "[d9d9d9]"), Text("BoolDialog/Title"));
        Shell.Run("click BoolDialog/OK");
        Select("i19");
        Press("btSell");
        Shell.Run("click InputIntDialog/Plus");
        Shell.Run("click InputIntDialog/OK");
        Sent("CmdSellProperty(i2, 1)", "CmdRecordNewbieOperStep(500, BaggageEquip, Sell)", "CmdSellProperty(i19, 2)");
        Select("i18");
        Press("btSell");
        Sent("CmdSwitchProperty(1-0-17, 143-0-0)", "CmdRecordNewbieOperStep(500, BaggageEquip, Sell)");
    }

    [Fact]
    public void EquipGoesOnTheUserOrThePetAtTheTypesPosition()
    {
        Open();
        Select("i1");
        Press("btEquip");
        Assert.Equal("CmdEquip(i1, u1, 141-1-0)", sent[0]);
        Assert.Equal(-1, Slot("i1"));
        Shell.Run("click Bag/Players/p1");
        string[] poses = { "i3", "141-50-0", "i4", "141-23-0", "i5", "141-70-0", "i2", "141-5-0" };
        for (int i = 0; i < poses.Length; i += 2)
        {
            Select(poses[i]);
            Press("btEquip");
            Assert.Contains("CmdEquip(" + poses[i] + ", p1, " + poses[i + 1] + ")", sent);
        }
    }

    // 使用 (神器为装备) 的拒绝: 先把 rid 的 path 设为 lpc, 再用 item 于 player, 提示为 L.BaggageContainerUI_n 以 args 填入
    [Theory]
    [InlineData("i17", "p1", "", "", "", "6", "")]
    [InlineData("i12", "u1", "", "", "", "26", "")]
    [InlineData("i7", "u1", "", "", "", "7", "")]
    [InlineData("i7", "p2", "", "", "", "8", "青狼|5|20")]
    [InlineData("i7", "p2", "p2", "growth_point", "50", "11", "青狼|火系")]
    [InlineData("i7", "p1", "i7", "skill_id", "301", "11", "小火龙|雷系")]
    [InlineData("i8", "p2", "", "", "", "35", "")]
    [InlineData("i8", "p1", "p1", "growth_point", "10", "8", "小火龙|10|30")]
    [InlineData("i8", "p1", "", "", "", "37", "[d9d9d9]|[e4751b]|[4f9ff0]|小火龙|稳健|[ffc75a]|暴击")]
    [InlineData("i8", "p1", "p1", "ex_skills", "({ 1 })", "33", "[d9d9d9]|[e4751b]|[ffc75a]|小火龙|暴击")]
    [InlineData("i10", "p2", "", "", "", "20", "")]
    [InlineData("i11", "p1", "", "", "", "38", "")]
    [InlineData("i14", "u1", "i16", "owner", "\"x\"", "30", "")]
    [InlineData("i6", "u1", "u1", "miracle/1/active", "0", "13", "光明神")]
    [InlineData("i6", "u1", "u1", "miracle/1/faith_level", "4", "14", "5")]
    public void UseRefusesWithItsMessage(string item, string player, string rid, string path, string lpc, string n, string args)
    {
        Open();
        if (rid.Length > 0)
            Set(rid, path, lpc);
        Use(item, player);
        Press("btGodEquip");
        string said = GameObject.Find("Alart") != null ? Text("Alart") : Text("Message");
        Assert.Equal(string.Format(L._("BaggageContainerUI_" + n), args.Split('|')), said);
        Assert.Empty(sent);
    }

    [Fact]
    public void UseConfirmsOrAppliesEachKind()
    {
        Open();
        Use("i13", "u1");
        Assert.Equal(string.Format(L.BaggageContainerUI_5, "法师", "剑士"), Text("BoolDialog/Text"));
        Shell.Run("click BoolDialog/OK");
        Use("i12", "p1");
        Assert.Equal(string.Format(L.BaggageContainerUI_25, "[e4751b]", "[d9d9d9]", "小火龙", "力量、智力", 120), Text("BoolDialog/Text"));
        Shell.Run("click BoolDialog/OK");
        Use("i7", "p1");
        Assert.Equal(string.Format(L.BaggageContainerUI_12, 20, "小火龙", "中级", "火球术"), Text("BoolDialog/Text"));
        Shell.Run("click BoolDialog/OK");
        Sent("CmdApply(i13, d/u1)", "CmdApply(i12, d/p1)", "CmdApply(i7, d/p1)");
        Use("i12", "p2");
        Use("i19", "u1");
        Sent("CmdApply(i12, d/p2)", "CmdApply(i19, d/u1)", "CmdRecordNewbieOperStep(500, BaggageEquip, Use)");
        Assert.StartsWith("[4f9ff0]回复药水", Text("Bag/Info/Text"));
        Set("p1", "ex_skills", "({ 3 })");
        Use("i8", "p1");
        Shell.Run("click BoolDialog/OK");
        Set("p1", "ex_skills", "({ 3, 4, 5 })");
        Use("i8", "p1");
        Shell.Run("click PetExSkillUI/Skill1");
        Sent("CmdAddPetExSkill(p1, i8, 0)", "CmdAddPetExSkill(p1, i8, 2)");
        Use("i10", "p1");
        Shell.Run("click BoolDialog/OK");
        Use("i11", "p2");
        Shell.Wait(0.5f);
        Assert.Empty(sent);
        Shell.Wait(1.5f);
        Sent("CmdApply(i10, d/p1)", "CmdApply(i11, d/p2)");
    }

    [Fact]
    public void DiabloAndSoulStoneComposeWhenPossible()
    {
        Open();
        Use("i14", "u1");
        Assert.Equal(string.Format(L.BaggageContainerUI_28, "[e4751b]", "[d9d9d9]", 300), Text("BoolDialog/Text"));
        Shell.Run("click BoolDialog/OK");
        Sent("CmdComposePet(255)");
        Set("u1", "gem", "100");
        Use("i14", "u1");
        Shell.Run("click BoolDialog/OK");
        Assert.NotNull(GameObject.Find("RechargeDialog"));
        Property.Create(LPCRestoreString.RestoreFromString("([ \"rid\" : \"p3\", \"owner\" : \"u1\", \"pos\" : \"2-0-2\", \"class_id\" : 2255 ])").AsMapping);
        Press("btUse");
        Assert.Equal(string.Format(L.BaggageContainerUI_27, "[e4751b]"), Text("Message"));
        Use("i9", "u1");
        Assert.Equal(string.Format(L.StoneDialog_6, "火焰魔"), Text("BoolDialog/Title"));
        Shell.Run("click BoolDialog/OK");
        Assert.Equal(L.StoneDialog_8, Text("Message"));
        Set("u1", "page_size/2", "4");
        Press("btUse");
        Shell.Run("click BoolDialog/OK");
        Sent("CmdComposeSoulStone(i9)");
    }

    [Fact]
    public void RefineDecomposesBooksAfterConfirmationAndStonesByCount()
    {
        Open();
        Select("i7");
        Press("btRefine");
        Assert.Equal(string.Format(L.BaggageContainerUI_1, "[4f9ff0]中级火球术", "40", "[d9d9d9]"), Text("BoolDialog/Title"));
        Shell.Run("click BoolDialog/OK");
        Select("i8");
        Press("btRefine");
        Shell.Run("click BoolDialog/OK");
        Select("i9");
        Press("btRefine");
        Shell.Run("click BuyInputDialog/Plus");
        Shell.Run("click BuyInputDialog/Plus");
        Assert.Equal("15", Text("BuyInputDialog/Total"));
        Shell.Run("click BuyInputDialog/OK");
        Sent("CmdSkillBookDecompose(i7)", "CmdExSkillBookDecompose(i8)", "CmdDecomposeSoulStone(i9, 3)");
    }

    [Fact]
    public void GodBookDevilRemouldAndFruitCommandsCheckTheirCosts()
    {
        Open();
        Select("i6");
        Press("btGodEquip");
        Sent("CmdGodEquip(i6)", "CmdMiracleFaithBonus(1)");
        Shell.Wait(5f);
        Select("i3");
        Press("btBookup0");
        Press("btBookup1");
        Shell.Wait(5f);
        Press("btBookup1");
        Press("btBookdown");
        Assert.Equal(string.Format(L.BaggageContainerUI_16, "[d9d9d9]", "剑士之书", "[b6ff83]", 300, 20, 60), Text("BoolDialog/Text"));
        Shell.Run("click BoolDialog/OK");
        Sent("CmdUpgradeBookLevel(i3, lineage_point)", "CmdUpgradeBookLevel(i3, gem)", "CmdDegradeBookLevel(i3)");
        Select("i5");
        Press("btUpgrade");
        Assert.StartsWith("[e4751b]魔王之握", Text("新界面/全屏界面挂载点"));
        Press("btBookdown");
        Shell.Run("click BoolDialog/OK");
        Set("i10", "amount", "3");
        Select("i10");
        Press("btSynthetic");
        Sent("CmdDegradeDevilLevel(i5)", "CmdComposeFruit(i10)");
        Set("u1", "gem", "49");
        Press("btSynthetic");
        Assert.NotNull(GameObject.Find("RechargeDialog"));
        Object.DestroyImmediate(GameObject.Find("RechargeDialog"));
        Select("i5");
        Press("btBookdown");
        Assert.NotNull(GameObject.Find("RechargeDialog"));
        Select("i3");
        Press("btBookdown");
        Assert.Equal(L.BaggageContainerUI_15, Text("Alart"));
        BlackSmithUIM.isOpen = true;
        Select("i1");
        Press("btRemould");
        Assert.Equal(L.BaggageEquipContainer_6, Text("Alart"));
        Select("i2");
        BlackSmithUIM.isOpen = false;
        Press("btRemould");
        Assert.StartsWith("[4f9ff0]秘银甲", Text("BlackSmithUI"));
        Sent();
    }

    [Fact]
    public void UpdatesRedrawAndReselectAndTheBagAnswersCounts()
    {
        Open();
        Select("i19");
        Shell.Run("msg MSG_OBJECT_UPDATED ([ \"rid\" : \"i19\", \"dbase\" : ([ \"amount\" : 4 ]) ])");
        Assert.Equal("[4f9ff0]回复药水[-] x4", Text("Bag/Info/Text"));
        Select("i1");
        Shell.Run("msg MSG_OBJECT_UPDATED ([ \"rid\" : \"e1\", \"dbase\" : ([ \"pos\" : \"1-0-19\" ]) ])");
        Assert.Equal("[d9d9d9]旧披风[-]", Text("Bag/Info/Text"));
        Assert.Equal(3, Slot("e1"));
        BlackSmithUIM.isOpen = true;
        Select("i2");
        Shell.Run("click Bag/Players/p1");
        BlackSmithUIM.isOpen = false;
        Assert.Equal("btSell btEquip", Buttons());
        Shell.Run("msg MSG_NOTIFY_COMPOSE_PET 0");
        Assert.Equal(1, ME.user.QueryAttrib("compose_pet_gem_hint"));
        BaggageContainerUI.ShowGemHint();
        Shell.Run("click BoolDialog/OK");
        Sent("CmdGetComposePet(255)");
        Assert.Equal(1, bag.getItemNumber(48030));
        Assert.Equal(20, bag.getAllProperty().Count);
    }
}
