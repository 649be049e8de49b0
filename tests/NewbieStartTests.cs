/*
 * Plays the newbie opening screen from a save chosen by tutorial state. The console is redirected
 * into log, so server commands ("server <- ...") and sounds written there can be checked in order.
 * Run steps frames until its condition holds, recording each dialog title and clicking the first
 * item to continue. Dispose restores the console after each test. The tests cover the state 200
 * and 380 scenes, what each later state keeps, the typed prologue, the dialogue builder and two
 * staging components.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit calls Dispose after each test, which puts Console.Out back even when an assertion fails.
/// </summary>
public class NewbieStartTests : IDisposable
{
    private StringWriter log = new StringWriter();
    private TextWriter console = Console.Out;

    public void Dispose()
    {
        Console.SetOut(console);
    }

    // 新手存档 (默认 200), 记下控制台 (发给服务器的命令与声音)
    private void Open(int state)
    {
        Console.SetOut(log);
        // State 200 uses the default save with a null path. Other states read newbie_<state>.lpc.
        Screens.Open("newbie", state == 200 ? null : Path.Combine(AppContext.BaseDirectory, "newbie_" + state + ".lpc"));
    }

    // 跑帧直到 done, 途中的对话记下标题并点继续
    private List<string> Run(Func<bool> done)
    {
        List<string> titles = new List<string>();
        // The 2000-frame cap ends the loop even if done never holds, and the caller's assertions
        // then report what happened.
        for (int i = 0; i < 2000 && !done(); i++)
        {
            Host.RunFrame();
            if (MenuFactory.dialog != null)
            {
                titles.Add(MenuFactory.dialog.transform.Find("Title").GetComponent<UILabel>().text);
                // Clicking Item0 advances the current dialog, so the next one can appear on a
                // later frame.
                Shell.Run("click Menu/Item0");
            }
        }
        return titles;
    }

    private static bool Active(string path)
    {
        return Shell.Find(path).activeInHierarchy;
    }

    [Fact]
    public void Step200PlaysTheSceneAsksFor210AndHandsOnToStep21()
    {
        Open(200);
        Assert.False(Active("新界面/主界面") || Active("新界面/RightMenu") || Active("玩家"));
        // Runs until a Message object appears, which is where step 21 begins.
        List<string> titles = Run(delegate() { return GameObject.Find("Message") != null; });
        Assert.Equal(new string[] { "守护精灵", "云中鹤", "守护精灵", "云中鹤", "守护精灵", "深渊魔王", "守护精灵" }, titles.ToArray());
        Assert.Contains("server <- CmdNewbieChangeState(210)", log.ToString());
        Assert.Equal(L.NewbieStep21_1, GameObject.Find("Message").GetComponent<UILabel>().text);
        Assert.Equal(1.6f, Shell.Find("副本地图/地图相机").GetComponent<Camera>().orthographicSize);
        Assert.True(Active("新界面/主界面") && Active("新界面/RightMenu") && Active("副本地图/格子") && Active("副本地图/4"));
        Assert.NotNull(Shell.Find("副本地图/4/0/0/0").GetComponent<MeshRenderer>());
        Assert.False(Active("新界面/新手2/遮罩") || Active("副本地图/3/2"));
        // The position is compared as a printed string, so only the printed precision counts.
        Assert.Equal("(0.37, 0.22, 0)", Shell.Find("玩家").transform.position.ToString());
        Assert.Equal(45f, Shell.Find("玩家/0").transform.localEulerAngles.y);
        Assert.Equal(225f, Shell.Find("副本地图/3/1/0").transform.localEulerAngles.y);
        // A denyTime no later than the current time means player movement is allowed again.
        Assert.True(TaskInstanceUserMoveController.denyTime <= Time.time);
    }

    [Fact]
    public void Step380PlaysTheCityScenesThen391And392And1000()
    {
        Open(380);
        List<string> titles = Run(delegate() { return NewBie.Step == 1000; });
        Assert.Equal(9, titles.Count);
        string text = log.ToString();
        int at = 0;
        // Each search starts at the previous match, so these entries must appear in the log in
        // this order.
        foreach (string line in new string[] { "client log: 110", "narrator_1002", "talk_50", "talk_52", "talk_53", "talk_55", "talk_56", "talk_57", "talk_59", "talk_102", "talk_61",
            "CmdNewbieChangeState(391)", "CmdNewbieChangeState(392)", "CmdNewbieChangeState(1000)" })
        {
            at = text.IndexOf(line, at);
            Assert.True(at >= 0, line);
        }
        Assert.True(Active("新界面/主界面/Panel/ChatUI/Panel/聊天栏") && Active("新界面/TopMenu"));
        Assert.False(Active("新界面/新手3/遮罩"));
        Assert.Null(GameObject.Find("新界面/ef_ui_039(Clone)"));
    }

    // 各状态: 哪段剧情留下, 以及自己向服务器要的状态
    [Theory]
    [InlineData(391, false, true, "392,1000")]
    [InlineData(392, false, true, "1000")]
    [InlineData(1000, false, false, "")]
    public void EachStatePlaysItsPart(int state, bool start2, bool start3, string asked)
    {
        Open(state);
        Run(delegate() { return Time.time > 4f; });
        Assert.Equal(start2, GameObject.Find("新界面/新手2") != null);
        Assert.Equal(start3, GameObject.Find("新界面/新手3") != null);
        List<string> states = new List<string>();
        foreach (string line in log.ToString().Split('\n'))
            if (line.StartsWith("server <- CmdNewbieChangeState("))
                states.Add(line.Substring(31).TrimEnd(')', '\r'));
        Assert.Equal(asked, string.Join(",", states));
        // TopMenu is active for states 391 and 392 and for 1000 or above.
        Assert.Equal(state >= 1000 || state == 391 || state == 392, Active("新界面/TopMenu"));
    }

    [Fact]
    public void PrologueTypesEachCharacterWithTheNarratorThenBurnsTheBackground()
    {
        Open(200);
        UILabel line1 = Shell.Find("新界面/新手2/Label1").GetComponent<UILabel>();
        Run(delegate() { return line1.text.Length > 0; });
        // The prologue types one character per tick, so 0.15 seconds later there are two.
        Assert.Equal(1, line1.text.Length);
        Shell.Wait(0.15f);
        Assert.Equal(2, line1.text.Length);
        Assert.Contains("sound: Sounds/newbie/narrator_1001", log.ToString());
        GameObject bg = Shell.Find("新界面/新手2/背景");
        Assert.Equal(new Vector3(1234f, 853f, 1f), bg.transform.localScale);
        Assert.True(bg.transform.localPosition.x < 0f);
        NewbieStart_Label label = Shell.Find("新界面/新手2").GetComponent<NewbieStart_Label>();
        Run(delegate() { return !label.IsPlaying; });
        Assert.Equal(L.NewbieStart_Label_4, label.label4.text);
        // About 1.6 seconds after the text finishes, the burn effect is spawned and the background
        // is hidden.
        Shell.Wait(1.6f);
        Assert.NotNull(Shell.Find("新界面/新手2/ep_ef_burn(Clone)"));
        Assert.False(bg.activeInHierarchy);
    }

    [Fact]
    public void DialogueMapsIconsOrTheAddressAndShowsEachInTurn()
    {
        Open(1000);
        // Guide icon 31004 maps to 31010, while 30114 is kept. Icon 0 gives a target_address
        // instead. A last argument of 50 adds speed 60 and the talk_50 sound, while 0 leaves speed
        // out.
        LPCMapping guide = NewbieStart_Menu.CreateMenu("醒醒", "提示", 31004, "守护精灵", 50).AsMapping;
        Assert.Equal("醒醒\n[8e8e8e]提示[-]\n<ITEM type=\"close\">继续</ITEM>", guide["content"].AsString);
        Assert.Equal("([ \"extend\" : \"npc_talk\", \"icon\" : 31010, \"name\" : \"守护精灵\" ])", guide["data"].ToString());
        Assert.Equal(60f, guide["speed"].AsFloat);
        Assert.Equal("Sounds/newbie/talk_50", guide["sound"].AsString);
        Assert.Equal(30114, NewbieStart_Menu.CreateMenu("哼", "", 30114, "深渊魔王", 0).AsMapping["data"].AsMapping["icon"].AsInt);
        LPCMapping me = NewbieStart_Menu.CreateMenu("嗯", "", 0, "云中鹤", 0).AsMapping;
        Assert.Equal("d/u1", me["data"].AsMapping["target_address"].AsString);
        Assert.Null(me["speed"]);

        NewbieStart_Menu menu = Shell.Find("演出").AddComponent<NewbieStart_Menu>();
        menu.Play(LPCValueFactory.Create(guide), LPCValueFactory.Create(me));
        UILabel text = Shell.Find("Menu/Text").GetComponent<UILabel>();
        // The first character shows at once and the second 0.1 seconds later. After three seconds
        // all text is shown except the close item, and the menu is still playing.
        Assert.Equal("醒", text.text);
        Shell.Wait(0.1f);
        Assert.Equal("醒醒", text.text);
        Shell.Wait(3f);
        Assert.Equal("醒醒\n[8e8e8e]提示[-]", text.text);
        Assert.True(menu.IsPlaying);
        Assert.Equal("守护精灵", Shell.Find("Menu/Title").GetComponent<UILabel>().text);
        Assert.Equal("31010", Shell.Find("Menu/Icon").GetComponent<UILabel>().text);
        Shell.Run("click Menu/Item0");
        Shell.Wait(0.1f);
        // The first click moves on to the second menu, whose icon label shows the address.
        Assert.Equal("d/u1", Shell.Find("Menu/Icon").GetComponent<UILabel>().text);
        Shell.Run("click Menu/Item0");
        Shell.Wait(1.1f);
        // After the last click the menu stops playing and the dialog is cleared.
        Assert.False(menu.IsPlaying);
        Assert.Null(MenuFactory.dialog);
    }

    [Fact]
    public void LookAroundTurnsThriceAndTheSoldiersMarchToTheArrestPoint()
    {
        Open(1000);
        Transform me = Shell.Find("玩家/0").transform;
        Shell.Run("call 演出 NewbieStart_LookAround.Play 玩家/0");
        List<float> turns = new List<float>();
        // The yaw is recorded every frame while the look-around plays. Sorted, the extremes are
        // 135 and 225, and the turn ends at 180.
        while (Shell.Find("演出").GetComponent<NewbieStart_LookAround>().IsPlaying)
        {
            turns.Add(me.localEulerAngles.y);
            Host.RunFrame();
        }
        turns.Sort();
        Assert.Equal(135f, turns[0]);
        Assert.Equal(225f, turns[turns.Count - 1]);
        Assert.Equal(180f, me.localEulerAngles.y);

        Shell.Run("call 演出 NewbieStart_MoveSolider.Play 玩家 NPC/n1 NPC/n2");
        Assert.Equal("walk", Shell.Find("NPC/n1/0").GetComponent<Animation>().playing);
        Shell.Wait(2.5f);
        // After 2.5 seconds the player is at (2, 1). The soldiers are at x 1.8, one at y 1.2 and
        // one at y 0.8, and every model has switched from walk to stand.
        Assert.Equal("(2, 1, 0)", Shell.Find("玩家").transform.position.ToString());
        Assert.Equal("(1.8, 1.2, 0)", Shell.Find("NPC/n1").transform.position.ToString());
        Assert.Equal("(1.8, 0.8, 0)", Shell.Find("NPC/n2").transform.position.ToString());
        Assert.Equal("stand", Shell.Find("NPC/n2/0").GetComponent<Animation>().playing);
        Assert.Equal("stand", me.GetComponent<Animation>().playing);
    }
}
