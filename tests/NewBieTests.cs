/*
 * Checks the newbie tutorial helpers on the bag screen. Step stores a newbie@u1 task holding only
 * a state, which NewBie.Step and the position lookups read. The tests cover which operations and
 * menu choices are recorded to the server at each state, the guide positions per step, the checks
 * on the bag, lineage, faith and style, and the login remap of states 410 to 440.
 */
using System.IO;
using Logic;
using Logic.LPC;
using UnityEngine;
using Xunit;

public class NewBieTests
{
    private static void Step(int state)
    {
        TaskM.SetTaskInfo("newbie@u1", LPCRestoreString.RestoreFromString("([ \"state\" : " + state + " ])"));
    }

    [Fact]
    public void StepPositionsAndRecordsFollowTheNewbieTask()
    {
        Screens.Open("bag", null);
        System.Collections.Generic.List<string> sent = new System.Collections.Generic.List<string>();
        Communicate.server = delegate(string cmd, object[] args) { sent.Add(cmd + "(" + string.Join(", ", args) + ")"); };
        // The default bag save starts the tutorial at state 500.
        Assert.Equal(500, NewBie.Step);
        NewBie.RecordNewbieOp("BaggageEquip", "Use");
        ME.dbase.Set("current_menu", LPCRestoreString.RestoreFromString("([ \"content\" : \"欢迎来到新手村的世界！\" ])"));
        MenuM.Parse();
        NewBie.RecordNewbieMenuSelect("Menu", LPCRestoreString.RestoreFromString("([ \"name\" : \"好\" ])"));
        // The menu record carries the content cut short with "..." plus "selected=" and the chosen
        // item's name.
        Assert.Equal(new string[] { "CmdRecordNewbieOperStep(500, BaggageEquip, Use)", "CmdRecordNewbieOperStep(500, Menu, 欢迎来到新手村的世界...selected=好)" }, sent.ToArray());
        Step(300);
        // Neither the close selection at 300 nor the operation past 2000 adds a record, so the
        // count stays at two.
        NewBie.RecordNewbieMenuSelect("Menu", LPCRestoreString.RestoreFromString("([ \"type\" : \"close\" ])"));
        Step(2001);
        Assert.False(NewBie.InNewbie);
        NewBie.RecordNewbieOp("BaggageEquip", "Use");
        Assert.Equal(2, sent.Count);
        TaskM.SetTaskInfo("newbie@u1", null);
        // With no newbie task, Step reads 999999.
        Assert.Equal(999999, NewBie.Step);
        // The table holds rows of three: a step, the expected own position, then the follow
        // position. For example, step 20 gives 710003 and 710002.
        int[] table = { 20, 710003, 710002, 50, 710009, 710006, 120, 710015, 710011, 190, 710018, 710019, 210, 720001, 720001, 375, 710019, 710018 };
        for (int i = 0; i < table.Length; i += 3)
        {
            Step(table[i]);
            Assert.Equal(table[i + 1], NewBie.GetMyPos());
            Assert.Equal(table[i + 2], NewBie.GetFollowPos());
        }
        Step(190);
        Assert.Equal(new Vector3(-0.35f, 0.22f, 0f), NewBie.GetMyPosOffset());
    }

    [Fact]
    public void ChecksAndTalkFollowTheBagLineageFaithAndStyle()
    {
        Screens.Open("bag", null);
        Assert.False(NewBie.HadEquip());
        Assert.False(NewBie.HadEquip3());
        Assert.Equal("新手长剑", NewBie.EquipName());
        Assert.True(NewBie.HadLineageUp());
        Assert.False(NewBie.LowLineage());
        Assert.False(NewBie.LowFaith());
        Assert.True(NewBie.HadFaith());
        // Once i1 is no longer in the registry, both equipment checks report true.
        Rid.objects.Remove("i1");
        Assert.True(NewBie.HadEquip());
        Assert.True(NewBie.HadEquip3());
        int sound;
        Assert.Equal(string.Format(L.NewBie_4, "[8e8e8e]"), NewBie.SoliderTalk1(out sound));
        Assert.Equal(9, sound);
        // Style 3 changes the starter equipment name and the talk texts read afterwards.
        ME.user.Set("style", LPCValueFactory.Create(3));
        Assert.Equal("新手法杖", NewBie.EquipName());
        Assert.Equal(L.NewBie_170, NewBie.RefitTalk());
        Assert.Equal(L.NewBie_35.Replace("{0}", "[8e8e8e]"), NewBie.SkillTalk());
    }

    [Fact]
    public void LoginInSteps410To440MovesTheTutorialTo2000()
    {
        string save = Path.Combine(Path.GetTempPath(), "bag-420.lpc");
        // The save is a temporary copy of bag.lpc with the state rewritten to 420. Logging in with
        // it moves the tutorial to 2000.
        File.WriteAllText(save, File.ReadAllText(Path.Combine(System.AppContext.BaseDirectory, "bag.lpc")).Replace("\"state\" : 500", "\"state\" : 420"));
        Screens.Open("bag", save);
        Assert.Equal(2000, NewBie.Step);
    }
}
