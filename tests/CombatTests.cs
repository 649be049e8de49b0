/*
 * Drives the combat screen through the test shell and checks what the scene, the static state and
 * the server hook show afterwards. Open loads a named save, or the default when given null, and
 * lets one second of frames run. Model and Body find a fighter's scene object and its body
 * materials. Each test opens the screen, sets statics or sends shell commands such as click and
 * call, moves time on with Shell.Wait, and then asserts. Some tests set globals that other tests
 * also read, such as Screen size, Time.timeScale, Communicate.server and PlayerPrefs.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Logic;
using UnityEngine;
using Xunit;

public class CombatTests
{
    /// <summary>
    /// A null save passes a null path to Screens.Open. Any other name maps to "&lt;name&gt;.lpc"
    /// beside the test binary. The one-second wait gives the loader frames to build the scene
    /// before any assertion reads it.
    /// </summary>
    private static void Open(string save)
    {
        Screens.Open("combat", save == null ? null : Path.Combine(AppContext.BaseDirectory, save + ".lpc"));
        Shell.Wait(1f);
    }

    private static GameObject Model(string rid)
    {
        return BattleField.FindFighterGameObject(rid);
    }

    /// <summary>
    /// Index 0 is the base body material, and later entries are overlays appended by status or
    /// selection code. So the array length counts how many overlays are applied.
    /// </summary>
    private static Material[] Body(string rid)
    {
        return Model(rid).transform.Find("body").gameObject.renderer.materials;
    }

    [Theory]
    [InlineData("combat", "combat_normal")]
    [InlineData("combat_boss", "combat_boss")]
    [InlineData("combat_arena", "combat_arena")]
    public void LoadingAddsTheInfoPanelAndPlaysTheCombatsMusicUntilDestroyed(string save, string music)
    {
        Open(save);
        Assert.NotNull(Shell.Find("Model/fighterInfo/infoPanel").GetComponent<CombatFighterInfo>());
        // The info panel's slide starts at y -200, and
        // FighterInfoSlidesInAndABackgroundClickClearsIt checks that it comes to rest at zero.
        Assert.Equal(-200f, Shell.Find("Model/fighterInfo").GetComponent<MoveLine>().startPos.y);
        Assert.Contains("Sounds/" + music, SoundPlay.playing);
        // The time scale is set to 2 before the loader is destroyed, so the test can see that
        // teardown puts it back to 1 along with stopping the music.
        Time.timeScale = 2f;
        UnityEngine.Object.DestroyImmediate(GameObject.Find("CombatLoader"));
        Assert.DoesNotContain("Sounds/" + music, SoundPlay.playing);
        Assert.Equal(1f, Time.timeScale);
    }

    [Fact]
    public void LoadingWaitsForTheScenarioThenTheAnimationEndsWithNothingToPlay()
    {
        // Opens without the helper's one-second wait, so the "scenario" object can be removed
        // before loading goes on.
        Screens.Open("combat", null);
        UnityEngine.Object.DestroyImmediate(GameObject.Find("scenario"));
        Shell.Wait(1f);
        // The loader stays uninitialized while no "scenario" object exists. Creating a new one on
        // the next line lets it finish within 0.7 seconds.
        Assert.False(CombatLoader.bInit);
        new GameObject("scenario");
        Shell.Wait(0.7f);
        // State 3 pairs with the Menu being visible, which is the same state-3-with-input case
        // that UiShowsWhatEachStateSays checks.
        Assert.Equal(3, FighterController.currState);
        Assert.True(Shell.Find("Model/Menu").activeInHierarchy);
        // Forcing state 2 and rebuilding checks that, with nothing to animate, the scene goes
        // straight back to state 3.
        FighterController.currState = 2;
        CombatLoader.DelayBuildScene();
        Assert.Equal(3, FighterController.currState);
    }

    [Fact]
    public void AUserOutOfCombatDeletesTheStageAndGoesBackToTheRoom()
    {
        Open("combat_over");
        Assert.Null(CombatM.dbase.Query("stage"));
        Assert.Null(GameObject.Find("CombatLoader"));
    }

    [Theory]
    [InlineData(1280, 720, 13.653f, 7.68f)]
    [InlineData(900, 800, 8.64f, 7.68f)]
    public void BackgroundShowsTheFieldAndFitsTheScreen(int width, int height, float x, float y)
    {
        // The screen size is only in effect while Open runs and is then reset to 1024x768 for
        // later tests. Worked example: y stays 7.68, and x is 7.68 times width over height. So
        // 1280/720 gives 13.653, and 900/800 gives 8.64.
        Screen.width = width;
        Screen.height = height;
        Open(null);
        Screen.width = 1024;
        Screen.height = 768;
        Transform bg = Shell.Find("background").transform;
        Assert.Equal("forest", bg.gameObject.renderer.material.mainTexture.name);
        // The vectors are compared as strings, so only the printed precision decides equality.
        Assert.Equal(new Vector3(x, y, 1f).ToString(), bg.localScale.ToString());
    }

    [Fact]
    public void FighterInfoSlidesInAndABackgroundClickClearsIt()
    {
        Open(null);
        // Setting the static rid chooses which fighter the panel describes. Half a second lets the
        // panel slide to its zero position.
        CombatFighterInfo.rid = "m1";
        Shell.Wait(0.5f);
        UILabel text = Shell.Find("Model/fighterInfo/infoPanel/Text").GetComponent<UILabel>();
        Assert.Equal("山贼头目", text.text);
        Assert.Equal(Vector3.zero, text.transform.parent.parent.localPosition);
        Shell.Run("click background");
        Assert.Equal(string.Empty, text.text);
    }

    [Fact]
    public void GiveupAsksThenSendsAndStopsAutoCombat()
    {
        Open(null);
        List<string> sent = new List<string>();
        // The server hook is replaced with a recorder, so the test sees only the command names the
        // client sends.
        Communicate.server = delegate(string cmd, object[] args) { sent.Add(cmd); };
        InstanceAutoCombat.auto = true;
        PlayerPrefs.SetInt("auto_search_u1", 1);
        // The Giveup click only opens a confirmation. The OK click on the BoolDialog is what sends
        // the command, turns auto combat off and clears the per-user auto-search key.
        Shell.Run("click Giveup");
        Shell.Run("click BoolDialog/OK");
        Assert.Equal(new string[] { "CmdGiveupCombat" }, sent);
        Assert.False(InstanceAutoCombat.auto);
        Assert.Equal(0, PlayerPrefs.GetInt("auto_search_u1"));
    }

    [Theory]
    [InlineData(1, true, "BackButton Cursor")]
    [InlineData(2, true, "")]
    [InlineData(3, true, "Menu Shortcut Cursor")]
    [InlineData(3, false, "Cursor")]
    [InlineData(6, true, "BackButton SkillUI Cursor")]
    public void UiShowsWhatEachStateSays(int state, bool input, string shown)
    {
        Screens.Open("combat", null);
        // Deleting "input_for" takes the no-input branch. For state 3 that leaves only the Cursor,
        // instead of Menu, Shortcut and Cursor.
        if (!input)
            CombatM.dbase.Delete("input_for");
        // The Cursor is forced on first, so the result shows whether DrawByState leaves it on.
        Shell.Find("Model/Cursor").SetActive(true);
        CombatUI.DrawByState(state);
        List<string> active = new List<string>();
        // Only direct children of Model that carry a UILabel are counted, in hierarchy order. The
        // expected strings therefore list names in that order.
        foreach (Transform part in Shell.Find("Model").transform)
            if (part.gameObject.activeInHierarchy && part.GetComponent<UILabel>() != null)
                active.Add(part.name);
        Assert.Equal(shown, string.Join(" ", active));
    }

    [Fact]
    public void StatusShowsFontEffectsAndOverlayAndClearRemovesThemAndIdles()
    {
        Open(null);
        // Status 101 shows its font text at once. After 0.1 seconds its apply effect appears under
        // the "shouc" hang point. After a further 0.6 seconds the status object and a second body
        // material with the poison texture are in place.
        Shell.Run("call fighter_m1 CombatStatusCtr.Apply 101");
        Assert.Equal("中毒", Shell.Find("fighter_m1/font").GetComponent<UILabel>().text);
        Shell.Wait(0.1f);
        Assert.NotNull(GameObject.Find("fighter_m1/shouc/ep_status_apply(Clone)").GetComponent<ActionEffectCtl>());
        Shell.Wait(0.6f);
        Assert.NotNull(GameObject.Find("fighter_m1/shouc/101"));
        Assert.Equal("poison", Body("m1")[1].mainTexture.name);
        // Clearing removes the hang-point object, the logic status and the overlay material. It
        // also spawns a clear effect, and half a second later the model is back in its stand
        // animation.
        Shell.Run("call fighter_m1 CombatStatusCtr.Clear 101");
        Assert.Null(GameObject.Find("fighter_m1/shouc/101"));
        Assert.False(((Logic.Char)Rid.FindObjectByRid("m1")).status.CheckCombatStatus(101));
        Assert.Single(Body("m1"));
        Assert.NotNull(GameObject.Find("fighter_m1/shouc/ep_status_clear(Clone)"));
        Shell.Wait(0.5f);
        Assert.Equal("bandit_stand", Model("m1").animation.playing);
    }

    [Fact]
    public void StatusStopsWithCloseupSwapsTextureOrModelAndABadHangPointRaises()
    {
        Open(null);
        Shell.Run("call fighter_m1 CombatStatusCtr.Apply 102");
        // Status 102 stops the model's animation, and a quarter second later a close-up camera is
        // enabled with its child on layer 9.
        Assert.Null(Model("m1").animation.playing);
        Shell.Wait(0.25f);
        Assert.True(Shell.Find("CloseUpCamera").camera.enabled);
        Assert.Equal(9, Shell.Find("CloseUpCamera/0").layer);
        // Status 102 hangs on the head bone and swaps the base body texture. Clearing it leaves
        // the base texture null again.
        Assert.NotNull(GameObject.Find("fighter_m1/bandit(Clone)/Bip01/head/102"));
        Assert.Equal("stone", Body("m1")[0].mainTexture.name);
        Shell.Run("call fighter_m1 CombatStatusCtr.Clear 102");
        Assert.Null(Body("m1")[0].mainTexture);
        Shell.Run("call fighter_m1 CombatStatusCtr.Apply 103");
        Shell.Wait(0.1f);
        // Status 103 changes the fighter model from 902 to 903 and puts its effect under
        // center/attacker.
        Assert.Equal(903, Model("m1").GetComponent<CharModel>().modelID);
        Assert.NotNull(GameObject.Find("center/attacker/103"));
        // 羊没有 head 挂点: 清除照样放回贴图
        Shell.Run("call fighter_m1 CombatStatusCtr.Apply 102");
        Shell.Wait(0.1f);
        Assert.Equal("stone", Body("m1")[0].mainTexture.name);
        Shell.Run("call fighter_m1 CombatStatusCtr.Clear 102");
        Assert.Null(Body("m1")[0].mainTexture);
        Shell.Run("call fighter_m1 CombatStatusCtr.Clear 103");
        // Clearing 103 restores the original model id 902.
        Assert.Equal(902, Model("m1").GetComponent<CharModel>().modelID);
        // Console output is captured around the Apply call, because status 104 reports a
        // configuration error to the console instead of throwing.
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        Shell.Run("call fighter_m1 CombatStatusCtr.Apply 104");
        Console.SetOut(stdout);
        Assert.Contains("战斗状态配置错误", log.ToString());
    }

    [Theory]
    [InlineData("physic", null, "u1 p1 p2")]
    [InlineData("drug", "i1", "p2 m1 m2")]
    [InlineData("drug", "i2", "u1 p1 m1 m2")]
    [InlineData("skill", 3001, "u1 p1 p2")]
    [InlineData("skill", 3003, "p1 p2 m1 m2")]
    public void SelectionGraysWhoCannotBeChosenAndEndRestores(string type, object para, string grayed)
    {
        Open(null);
        // The current selection is cleared first, so the test can see whether StartSelect picks u1
        // by itself.
        FighterController.currSelected = null;
        DisableSelect.type = type;
        DisableSelect.para = para;
        DisableSelect.StartSelect();
        List<string> gray = new List<string>();
        foreach (string rid in new string[] { "u1", "p1", "p2", "m1", "m2" })
            if (Body(rid).Length == 2 && Body(rid)[1].name == "AppendGray")
                gray.Add(rid);
        Assert.Equal(grayed, string.Join(" ", gray));
        // The shadow child keeps a single material, so graying touches only the body.
        Assert.Single(Model("u1").transform.Find("ep_shadow").gameObject.renderer.materials);
        // Only the skill 3003 case, which grays everyone except u1, ends with u1 selected
        // automatically.
        Assert.Equal(grayed == "p1 p2 m1 m2", FighterController.currSelected == Shell.Find("fighter_u1").GetComponent<FighterController>());
        // EndSelect removes the appended gray material, leaving one material on u1's body.
        DisableSelect.EndSelect();
        Assert.Single(Body("u1"));
    }

    [Fact]
    public void PreloaderLoadsStatusDieAndRelatedModelsTexturesAndNodeSounds()
    {
        Open(null);
        Assert.True(ModelPreLoader.IsLoaded);
        Assert.NotNull(ModelPreLoader.GetModel(903));
        Assert.NotNull(ModelPreLoader.GetModel(905));
        Assert.NotNull(ModelPreLoader.GetModel(904));
        Assert.NotNull(ModelPreLoader.GetTexture("Textures/combat/ice"));
        Assert.NotNull(ModelPreLoader.GetSound("Sounds/bandit_attack"));
        // Adding textures marks the preloader as not loaded until a later frame loads them. A path
        // with no file leaves GetTexture returning null rather than failing the load.
        ModelPreLoader.AddTexture("Textures/map/city");
        ModelPreLoader.AddTexture("Textures/combat/none");
        Assert.False(ModelPreLoader.IsLoaded);
        Shell.Wait(0.1f);
        Assert.True(ModelPreLoader.IsLoaded);
        Assert.Null(ModelPreLoader.GetTexture("Textures/combat/none"));
    }
}
