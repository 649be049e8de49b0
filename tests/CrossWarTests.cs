/*
 * Drives the cross-server war screen. Open loads "crosswar_<save>.lpc" or the default save. It
 * then installs a recorder that turns each server call into a "Cmd(args)" string in sent. Text,
 * Tex and Shown read labels, icon texture names and active flags, and Msg pushes a named server
 * message with an LPC body through the shell. Tests click tabs, brackets and buttons, feed
 * messages, and check the panels, bracket lines, look-on and bet flow, and chat.
 */
using System.Collections.Generic;
using System.IO;
using Logic;
using Logic.LPC;
using Xunit;

public class CrossWarTests
{
    private const string Info = "CrossWar/InfoPanel(Clone)/";
    /// <summary>
    /// xUnit creates a new instance for each test, so sent starts empty every time.
    /// </summary>
    private List<string> sent = new List<string>();

    private void Open(string save)
    {
        Screens.Open("crosswar", save == null ? null : Path.Combine(System.AppContext.BaseDirectory, "crosswar_" + save + ".lpc"));
        // The recorder is installed after Screens.Open, so commands sent while the screen opens
        // are not captured here. Arguments are joined with commas and no spaces.
        Communicate.server = delegate(string cmd, object[] args) { sent.Add(cmd + "(" + string.Join(",", args) + ")"); };
    }

    private static string Text(string path)
    {
        return Shell.Find(path).GetComponent<UILabel>().text;
    }

    private static string Tex(string path)
    {
        return Shell.Find("CrossWar/Fighting/" + path + "/Icon").GetComponent<UITexture>().mainTexture.name;
    }

    private static bool Shown(string path)
    {
        return Shell.Find(path).activeInHierarchy;
    }

    private static void Msg(string name, string lpc)
    {
        Shell.Run("msg " + name + " " + lpc);
    }

    [Fact]
    public void PanelTabsReturnAndChat()
    {
        Open(null);
        ChatUIM.chatMsg.Clear();
        // Clicking the grayed Menu2 still lands on Panel0 with Menu0 selected.
        Assert.False(GrayCtr.IsGray(Shell.Find("CrossWar/Menu0")));
        Assert.True(GrayCtr.IsGray(Shell.Find("CrossWar/Menu2")));
        Shell.Run("click CrossWar/Menu2");
        Assert.True(Shown("CrossWar/Panel0") && Shown("CrossWar/Menu0/Selected"));
        Shell.Run("click CrossWar/Menu1");
        Assert.True(Shown("CrossWar/Panel1") && !Shown("CrossWar/Panel0") && !Shown("CrossWar/Menu0/Selected"));

        // The first Button1 and Send, with empty input, send nothing. That is why only one CmdChat
        // is expected.
        Shell.Run("click " + Info + "Button1");
        Shell.Run("click ChatDialog/Send");
        Shell.Run("click " + Info + "Button1");
        Shell.Run("call ChatDialog/Input UIInput.OnInput 你好");
        Shell.Run("click ChatDialog/Send");
        // The chat command carries the text and channel 0.
        Assert.Equal(new string[] { "CmdChat(你好,0)" }, sent.ToArray());
        Msg("MSG_CHAT", "([ \"name\" : \"霜月\", \"text\" : \"加油\" ])");
        // Incoming chat shows the colored sender name, a full-width colon, then the text.
        Assert.Equal("[46bfb8]霜月：[-]加油", Text(Info + "Text"));
        // Setting forbid_chat 60 seconds past server time makes the next send show the L.ChatUIM_1
        // notice instead of a command.
        ME.user.Set("forbid_chat", LPCValueFactory.Create(Communicate.ServerTime + 60));
        Shell.Run("click " + Info + "Button1");
        Shell.Run("call ChatDialog/Input UIInput.OnInput 再说");
        Shell.Run("click ChatDialog/Send");
        Assert.EndsWith(L.ChatUIM_1, Text(Info + "Text"));

        // Button0 closes the scene with CmdCrossCloseScene and leaves the user attribute
        // cross_war_panel at 1.
        Shell.Run("click " + Info + "Button0");
        Assert.Equal("CmdCrossCloseScene()", sent[sent.Count - 1]);
        Assert.Equal(1, ME.user.QueryAttrib("cross_war_panel"));
    }

    // 不在战队: 第一项灰, 改看总决赛, 而总决赛外它隐藏; 20 级下无聊天
    [Fact]
    public void OutOfTeamOutsideTheFinalShowsNoPanel()
    {
        Open("group_prepare");
        Assert.True(GrayCtr.IsGray(Shell.Find("CrossWar/Menu0")));
        Assert.True(Shown("CrossWar/Menu1/Selected"));
        Assert.False(Shown("CrossWar/Panel1"));
        Assert.Null(Shell.Find("CrossWar/InfoPanel(Clone)").transform.Find("Button1"));
    }

    [Theory]
    [InlineData("group_prepare", "小组赛倒计时：01：02：05")]
    [InlineData("group_rest", "下一轮倒计时：00：05：00")]
    [InlineData("group_gaming", "小组赛进行中")]
    [InlineData("group_finished", "总决赛周六 18：00开始")]
    [InlineData("final_prepare", "总决赛倒计时：02：00：00")]
    [InlineData("final_four", "决赛下一轮：00：10：00")]
    [InlineData("final_ended", "跨服战已结束")]
    [InlineData("final_gaming", "总决赛进行中")]
    public void TimeLinePerStage(string save, string line)
    {
        // Every stage's time line carries the [ffc75a] color tag before its text.
        Open(save);
        Assert.Equal("[ffc75a]" + line, Text("CrossWar/Time"));
    }

    [Fact]
    public void FightingDetailShowsTheTeams()
    {
        Open(null);
        // The detail string is left open so that each message can append its own fields and the
        // closing " ])".
        string detail = "([ \"dist1\" : \"s6\", \"dist2\" : \"s3\", \"formation1\" : ({ \"a1\", \"a2\", \"a3\", \"a4\", \"a5\" }), \"formation2\" : ({ \"b1\", \"b2\", \"b3\", \"b4\", \"b5\" }), \"round\" : 2, \"dead\" : ({ \"a1\", \"b2\" }), \"next_time\" : 1765432890";
        Msg("MSG_CROSS_FIGHTING_DETAIL", detail + " ])");
        Shell.Wait(0.1f);
        Assert.Equal("A组对战 第三战", Text("CrossWar/Fighting/Title") + " " + Text("CrossWar/Fighting/Round"));
        Assert.Equal("休息中", Text("CrossWar/Fighting/Time"));
        // 本服在第二方: 对调到左边
        Assert.Equal("[46bfb8]朱雀战队", Text("CrossWar/Fighting/Team1/Server"));
        Assert.Equal("赤焰", Text("CrossWar/Fighting/Team1/Fighter/Name"));
        // 头像: 风格的大小图, 或数字与文字的头像号
        Assert.Equal("big_5 portrait_101 portrait_102 small_5 small_4", Tex("Team1/Fighter") + " " + Tex("Team2/Fighter") + " " + Tex("Team1/Player0") + " " + Tex("Team1/Player2") + " " + Tex("Team2/Player4"));
        // The dead list names a1 and b2. With the sides swapped, b2 shows as Team1/Player1 and a1
        // as Team2/Player0.
        Assert.True(Shown("CrossWar/Fighting/Team1/Player1/Dead") && Shown("CrossWar/Fighting/Team2/Player0/Dead"));

        Shell.Run("click CrossWar/Fighting/Team2/Player2");
        Assert.Equal("[ffc75a]霜月\n[d9d9d9]等级：50\n[d9d9d9]竞技积分：1560", Text("CrossWar/Fighting/InfoPanel(Clone)/Text"));
        // With the stage set to "gaming", the time line becomes a countdown to the next fight
        // instead of the rest text.
        CrossWarM.dbase.Set("round_stage/stage", LPCValueFactory.Create("gaming"));
        Msg("MSG_CROSS_FIGHTING_DETAIL", detail + ", \"winner\" : 1 ])");
        Assert.Equal("下场战斗 01：30", Text("CrossWar/Fighting/Time"));
        // Winner 1 is the first side, which is drawn on the right after the swap, so Team2 shows
        // WIN.
        Assert.Equal("[ffc75a]LOSE", Text("CrossWar/Fighting/Team1/Fighter/Win"));
        Assert.Equal("[ffc75a]WIN", Text("CrossWar/Fighting/Team2/Fighter/Win"));

        // Button0 on the detail's info panel cancels look-on and hides the fighting view.
        Shell.Run("click CrossWar/Fighting/InfoPanel(Clone)/Button0");
        Assert.Equal("CmdCrossCancleLookOn()", sent[sent.Count - 1]);
        Assert.False(Shown("CrossWar/Fighting"));
    }

    private const string Servers = "CrossWar/Panel1/Servers/";

    // 各连线: -1 上方胜, 1 下方胜, 0 未赛
    private static string Lines()
    {
        List<string> r = new List<string>();
        for (int i = 0; i < 7; i++)
            r.Add(Shown("CrossWar/Panel1/Lines/Line" + i + "/Up") ? "-1" : Shown("CrossWar/Panel1/Lines/Line" + i + "/Down") ? "1" : "0");
        return string.Join(" ", r);
    }

    private static bool Enabled(int button)
    {
        // Info-panel buttons 2 and 3 act as look-on and bet in the bracket tests, and enabled is
        // the CButton flag.
        return Shell.Find(Info + "Button" + button).GetComponent<CButton>().enabled;
    }

    [Fact]
    public void FinalBracketPagesViewAndBet()
    {
        Open(null);
        Shell.Run("click CrossWar/Menu1");
        Assert.Equal("[b6ff83]8进4（已赛1轮）", Text("CrossWar/Panel1/Round"));
        Assert.Equal("1/2", Text("CrossWar/Panel1/Page"));
        Assert.Equal("-1 -1 1 1 0 0 0", Lines());
        Assert.True(Shown(Servers + "Server1/Lose") && !Shown(Servers + "Server2/Lose"));
        Shell.Run("click CrossWar/Panel1/PageUp");
        Assert.Equal("2/2", Text("CrossWar/Panel1/Page"));
        Assert.Equal("鲲鹏", Text(Servers + "Server0/Name"));
        Assert.True(GrayCtr.IsGray(Shell.Find("CrossWar/Panel1/PageUp")));
        Shell.Run("click CrossWar/Panel1/PageDown");
        Assert.True(GrayCtr.IsGray(Shell.Find("CrossWar/Panel1/PageDown")) && !GrayCtr.IsGray(Shell.Find("CrossWar/Panel1/PageUp")));

        // Neither look-on nor bet is enabled until a server is selected.
        Assert.False(Enabled(2) || Enabled(3));
        Shell.Run("click " + Servers + "Server1");
        // Server1 already shows Lose, so only look-on is enabled for it. Selecting Server2 enables
        // bet and moves the selection off Server1.
        Assert.True(Enabled(2) && !Enabled(3));
        Shell.Run("click " + Servers + "Server2");
        Assert.True(Enabled(3) && !Shown(Servers + "Server1/Selected"));
        Shell.Run("click " + Info + "Button2");
        Assert.Equal("CmdCrossMarkLookOnDist(s3)", sent[0]);
        // The look-on mark shows only once the user object's cross_look_on update arrives, not
        // when the command is sent.
        Msg("MSG_OBJECT_UPDATED", "([ \"rid\" : \"u1\", \"dbase\" : ([ \"cross_look_on\" : \"s3\" ]) ])");
        Assert.True(Shown(Servers + "Server2/LookOn"));
        // The bet costs 20 gems, and the confirmation names the reward as 8000 gold and 80
        // reputation.
        Assert.Equal("20", Text(Info + "Button3/Cost"));
        Shell.Run("click " + Info + "Button3");
        Assert.Equal("花费20钻石竞猜朱雀获胜？猜中得[b6ff83]8000金币和80声望", Text("BoolDialog/Title"));
        Shell.Run("click BoolDialog/OK");
        Assert.Equal("CmdCrossBetOn(s3)", sent[1]);
        // After confirming, bet stays disabled, and the Gameble mark appears only when the
        // server's bet message names s3.
        Assert.False(Enabled(3));
        Msg("msg_cross_bet_on", "([ 1 : \"s3\" ])");
        Assert.True(Shown(Servers + "Server2/Gameble"));
        // A new result message redraws the bracket, turning the first four lines from "-1 -1 1 1"
        // into "1 1 -1 -1".
        Msg("msg_cross_final_result", "({ ({ 0, 2, 5, 7, 8, 11, 12, 14 }), ({ 2, 7, 8, 12 }) })");
        Assert.Equal("1 1 -1 -1 0 0 0", Lines());
    }

    [Fact]
    public void LastFourWithShortGemsGoesToRecharge()
    {
        Open("final_four");
        Assert.Equal("冠军", Text("CrossWar/Panel1/Win2/Label"));
        Assert.False(Shown("CrossWar/Panel1/Win1"));
        // In the last four, Server0 cannot be bet on. Betting on Server1 without enough gems opens
        // RechargeDialog and sends no command.
        Shell.Run("click " + Servers + "Server0");
        Assert.False(Enabled(3));
        Shell.Run("click " + Servers + "Server1");
        Shell.Run("click " + Info + "Button3");
        Shell.Run("click BoolDialog/OK");
        Assert.True(Shown("RechargeDialog"));
        Assert.Empty(sent);
    }

    [Fact]
    public void FinalGamingShowsTheRoundInPlay()
    {
        Open("final_gaming");
        Shell.Run("click CrossWar/Menu1");
        Assert.Equal("[b6ff83]半决赛", Text("CrossWar/Panel1/Round"));
    }

    // 决赛打完: 七条线都有结果, 冠军外都落败, 不能再猜
    [Fact]
    public void FinishedBracketHasEveryLineResult()
    {
        Open("final_ended");
        Assert.Equal("-1 -1 1 1 1 -1 1", Lines());
        for (int i = 0; i < 8; i++)
            Assert.Equal(i != 5, Shown(Servers + "Server" + i + "/Lose"));
        Shell.Run("click " + Servers + "Server5");
        Assert.False(Enabled(3));
    }
}
