using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;
using Xunit;

public class CombatPlaybackTests
{
    private static void Open()
    {
        Screens.Open("combat", null);
        Shell.Wait(1f);
    }

    // 一个回合: 一段, 一个动作 source→target 放 effects, 命中时 damage
    private static void Round(string source, string target, string effects, string damage, int whenHit = 0, int slowmotion = 1000)
    {
        // Builds an LPC mapping with one sequence and one action. The damage key is left out
        // entirely when damage is null, so the round has nothing to hit.
        Shell.Run("msg MSG_COMBAT_ROUND ([ \"nextscene_when_hit\" : " + whenHit + ", \"sequences\" : ({ ([ \"actions\" : ({ ([ \"source\" : \"" + source
            + "\", \"target\" : \"" + target + "\", \"slowmotion\" : " + slowmotion + ", \"effects\" : ({ " + effects + " }) ]) })" + (damage == null ? "" : ", \"damage\" : " + damage) + " ]) }) ])");
    }

    private static GameObject Model(string rid)
    {
        return BattleField.FindFighterGameObject(rid);
    }

    // 等到 done 为真, 返回等了几帧
    private static int Until(Func<bool> done)
    {
        int frames = 0;
        // Capped at 1000 frames so that a condition which never comes true ends the loop instead
        // of hanging. The count returned is then 1000, and range checks fail.
        for (; !done() && frames < 1000; frames++)
            Host.RunFrame();
        return frames;
    }

    [Fact]
    public void RoundPlaysEffectsAtTheirHangPointsHitsDodgesAndEndsTheAnimation()
    {
        Open();
        // Before a round the state is 3. Sending a round moves it to 2, and it returns to 3 only
        // after the scene has ended.
        Assert.Equal(3, FighterController.currState);
        Round("u1", "m1", "1002, 1001", "([ \"rid\" : \"m1\", \"dodge\" : 1 ])", 0, 500);
        Assert.Equal(2, FighterController.currState);
        Shell.Wait(0.1f);
        Assert.Equal(0.9f, Time.timeScale, 3);
        Assert.True(Scene.IsScenePlaying());
        Assert.Equal(90f, GameObject.Find("fighter_u1/ef_aura(Clone)").transform.eulerAngles.y);
        Assert.NotNull(GameObject.Find("fighter_m1/ef_slash(Clone)").GetComponent<EffectAniEvent>().hitAction);
        // 0.1 s of waiting at timeScale 0.9 puts the hit clip at 0.1 × 0.9 = 0.09 s.
        Assert.Equal(0.09f, GameObject.Find("fighter_m1/ef_slash(Clone)").animation["hit"].time, 3);
        // Once the dodge moves m1 off its origin, the scene already reports not playing while the
        // slash effect is still present.
        Until(delegate() { return Model("m1").transform.localPosition != Vector3.zero; });
        Assert.NotNull(GameObject.Find("fighter_m1/ef_slash(Clone)"));
        Assert.False(Scene.IsScenePlaying());
        Until(delegate() { return GameObject.Find("Scene") == null; });
        // timeScale goes back to 1 only after the Scene object is gone.
        Assert.Equal(1f, Time.timeScale);
        Assert.Equal(Vector3.zero, Model("m1").transform.localPosition);
        Shell.Wait(0.6f);
        Assert.Equal(3, FighterController.currState);
    }

    [Fact]
    public void EffectsTurnByCampAndTakeTheCloseUpOrMiracleLayer()
    {
        Open();
        // Held false so the miracle close-up counts as running while the effects spawn. Reset
        // afterwards so later rounds are not affected.
        MiracleCloseUpStepIn.IsEnd = false;
        Round("m1", "u1", "2001, 3001", null);
        Shell.Wait(0.1f);
        MiracleCloseUpStepIn.IsEnd = true;
        ActionEffectCtl[] effects = GameObject.Find("fighter_m1").GetComponentsInChildren<ActionEffectCtl>();
        // A monster-camp source turns its effect to 180 degrees; the user camp's aura is at 90.
        Assert.Equal(180f, effects[0].transform.eulerAngles.y);
        // While the miracle close-up is running, 3001 takes layer 10 and 2001 stays on 0.
        Assert.Equal(new int[] { 0, 10 }, new int[] { effects[0].gameObject.layer, effects[1].gameObject.layer });
        Until(delegate() { return FighterController.currState == 3; });
        // With the close-up camera enabled, the user's effect goes to layer 9 instead.
        GameObject.Find("CloseUpCamera").camera.enabled = true;
        Round("u1", "m1", "1002", null);
        Shell.Wait(0.1f);
        Assert.Equal(9, GameObject.Find("fighter_u1/ef_aura(Clone)").layer);
    }

    [Theory]
    [InlineData(0, true)]
    [InlineData(1, false)]
    public void AHitStartsTheNextSceneUnlessNextsceneWhenHit(int whenHit, bool early)
    {
        Open();
        // With nextscene_when_hit 0, the hit starts the queued m2 round before this one finishes;
        // with 1 it waits.
        Round("u1", "m1", "1001", "([ \"rid\" : \"m1\", \"dodge\" : 1 ])", whenHit);
        Round("m2", "u1", "1002", null);
        Until(delegate() { return !GameObject.Find("fighter_m1").GetComponent<DodgeCtr>().IsEnd; });
        // Counted from the start of the dodge, m2's aura exists at 0.15 s only when the next round
        // started early.
        Shell.Wait(0.15f);
        Assert.Equal(early, GameObject.Find("fighter_m2/ef_aura(Clone)") != null);
        Until(delegate() { return FighterController.currState == 3; });
        // After both rounds, no action data is queued and no scene is playing.
        Assert.False(ActionFactory.HasData || Scene.IsScenePlaying());
    }

    // 特效的等待: 载入失败无可等, 命中即止, 否则等特效放完, 源不存在则等满 20 秒
    [Theory]
    [InlineData("u1", "1003", 0, 3)]
    [InlineData("u1", "1001", 6, 10)]
    [InlineData("u1", "1002", 14, 18)]
    [InlineData("nobody", "1002", 220, 225)]
    public void TheEffectWaitEndsOnHitWhenTheEffectsAreGoneOrAfterTwentySeconds(string source, string effects, int min, int max)
    {
        // The ranges are frame counts. A load failure ends within 3 frames, and a missing source
        // waits out the full 20 s in 220–225 frames.
        Open();
        Round(source, "m1", effects, null);
        int frames = Until(delegate() { return GameObject.Find("Scene") == null; });
        Assert.InRange(frames, min, max);
    }

    [Fact]
    public void PreloaderSkipsPooledEffectsDropsFailedLoadsAndClearsUnlessCaching()
    {
        Open();
        // ef_aura is already pooled, so the preloader skips it. ef_lost fails to load and is
        // dropped; both then read null.
        EffectPool.NewEffect(Resources.Load("EffectPrefabs/ef_aura") as GameObject, null);
        EffectPreLoader.AddEffect("ef_aura");
        EffectPreLoader.AddEffect("ep_poison");
        EffectPreLoader.AddEffect("ef_lost");
        Assert.False(EffectPreLoader.IsLoaded);
        EffectPreLoader.Load();
        Shell.Wait(0.1f);
        Assert.True(EffectPreLoader.IsLoaded);
        Assert.Null(EffectPreLoader.GetEffect("ef_aura"));
        Assert.Null(EffectPreLoader.GetEffect("ef_lost"));
        // With caching on, Clear keeps loaded effects; with it off, Clear drops them.
        PhoneTool.EnableCache = true;
        EffectPreLoader.Clear();
        Assert.NotNull(EffectPreLoader.GetEffect("ep_poison"));
        PhoneTool.EnableCache = false;
        EffectPreLoader.Clear();
        Assert.Null(EffectPreLoader.GetEffect("ep_poison"));
    }

    [Fact]
    public void DodgeSlidesOutWithFadingAfterimagesAndComesBack()
    {
        Open();
        DodgeCtr dodge = GameObject.Find("fighter_m1").GetComponent<DodgeCtr>();
        Model("m1").GetComponent<AnimationPlay>().Play("bandit_stand", 0f);
        AnimationState stand = Model("m1").animation["bandit_stand"];
        dodge.StartPlay();
        Shell.Wait(0.2f);
        // Within 0.2 s the dodge slides the model back past z −0.3 while the stand clip stays
        // frozen at 0.
        Assert.True(Model("m1").transform.localPosition.z < -0.3f);
        Assert.Equal(0f, stand.time);
        // The afterimage is a copy of the model's clone. It carries the fade component but no
        // CharModel.
        GameObject image = GameObject.Find("bandit(Clone)(Clone)");
        Assert.NotNull(image.GetComponent<ReciduShaderFadeout>());
        Assert.Null(image.GetComponent<CharModel>());
        Shell.Wait(0.1f);
        Material body = image.transform.Find("body").gameObject.renderer.material;
        // After 0.3 s the afterimage alpha is below 0.52, on a transparent unlit shader.
        Assert.True(body.color.a < 0.52f);
        Assert.Equal("Effect/Unlit/Transparent", body.shader.name);
        Until(delegate() { return dodge.IsEnd; });
        Assert.Equal(Vector3.zero, Model("m1").transform.localPosition);
        Shell.Wait(0.4f);
        Assert.Null(GameObject.Find("bandit(Clone)(Clone)"));
        Assert.Equal(0.45f, stand.time, 3);
    }

    [Theory]
    [InlineData(false, "fly_up fly_top fly_down fly_lie stand_up")]
    [InlineData(true, "fly_up fly_top fly_down fly_lie")]
    public void BlownAwayPlaysTheWindFlyPhasesAndADyingFighterStaysDown(bool die, string clips)
    {
        Open();
        Animation ani = Model("m1").animation;
        FlyDamageCtr.Play(Model("m1"), "wind", die);
        Assert.True(FlyDamageCtr.CheckFly(Logic.Rid.FindObjectByRid("m1") as Logic.Char));
        List<string> played = new List<string>();
        Until(delegate()
        {
            // Records each clip once, in the order it first plays.
            if (!played.Contains(ani.playing))
                played.Add(ani.playing);
            return FlyDamageCtr.IsEnd(Model("m1"));
        });
        Assert.Equal(clips, string.Join(" ", played));
        // The controller stays on a dying fighter, which also skips stand_up; otherwise it is
        // removed at the end.
        Assert.Equal(die, Model("m1").GetComponent<FlyDamageCtr>() != null);
    }

    // 问某片段是否放完: 自起放时放满遍数即完, 不管接着放的别的片段
    [Fact]
    public void ANamedClipEndsAfterItsLengthWhileAnotherPlays()
    {
        Open();
        AnimationPlay ap = Model("m1").GetComponent<AnimationPlay>();
        float now = Time.time;
        ap.Play("bandit_attack", 0f);
        Shell.Wait(0.5f);
        ap.Play("bandit_stand", 0f);
        // IsAniEnd counts from the given start time, not from the current clip. The attack is
        // unfinished at 0.5 s and finished by 1.1 s even though stand is playing.
        Assert.False(U3DUtil.IsAniEnd(Model("m1"), "bandit_attack", now, 1));
        Shell.Wait(0.6f);
        Assert.True(U3DUtil.IsAniEnd(Model("m1"), "bandit_attack", now, 1));
    }

    [Fact]
    public void ShakeMovesTheCloseUpOrCombatCameraAndSoundsPlayThroughTheMusicPool()
    {
        Open();
        EffectAniEvent evt = new GameObject("effect").AddComponent<EffectAniEvent>();
        Transform combat = GameObject.Find("CombatCamera").transform, closeUp = GameObject.Find("CloseUpCamera").transform;
        // With no fourth value the camera does not move.
        evt.Shake("0.2 0 0");
        Shell.Wait(0.05f);
        Assert.Equal(Vector3.zero, combat.localPosition);
        // A fourth value of 0.3 shakes the camera, and it is back at zero by 0.35 s.
        evt.Shake("0.2 0 0 0.3");
        Shell.Wait(0.05f);
        Assert.NotEqual(Vector3.zero, combat.localPosition);
        Shell.Wait(0.3f);
        Assert.Equal(Vector3.zero, combat.localPosition);
        closeUp.camera.enabled = true;
        // A third value of 0.1 delays the start: still at 0.05 s, moved by 0.15 s. While the
        // close-up camera is on, only it shakes.
        evt.Shake("0.2 0 0.1 0.3");
        Shell.Wait(0.05f);
        Assert.Equal(Vector3.zero, closeUp.localPosition);
        Shell.Wait(0.1f);
        Assert.NotEqual(Vector3.zero, closeUp.localPosition);
        Assert.Equal(Vector3.zero, combat.localPosition);
        StringWriter log = new StringWriter();
        TextWriter stdout = Console.Out;
        Console.SetOut(log);
        // Both calls log the same sound. A missing resource logs nothing.
        evt.PlaySound("Sounds/ef_slash");
        evt.PlaySoundWithoutCheckDup("Sounds/ef_slash");
        evt.PlaySound("Sounds/none");
        Console.SetOut(stdout);
        Assert.Equal("sound: Sounds/ef_slash\nsound: Sounds/ef_slash\n", log.ToString().Replace("\r", ""));
    }
}
