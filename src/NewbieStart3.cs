/*
 * Drives the newbie sequence for steps 380 to 999 once the Pathing scene is current. Start
 * destroys the object outside that range. _Play picks an entry by step: 380 runs the full intro in
 * Step380, 391 resumes at Step392, 392 jumps to Step1000, and any other value in range does
 * nothing more. The entries chain forward. Each sends the next state through CmdNewbieChangeState,
 * and all except Step1000 poll NewBie.Step until it matches, refreshing the step field while they
 * wait.
 */
using UnityEngine;
using System.Collections;
using Logic;

// 处理380-1000
public class NewbieStart3 : MonoBehaviour {
    public MoveLine up;
    public MoveLine down;
    public NGUI_Fade mask;
    /// <summary>
    /// Copy of NewBie.Step. It is set in Start and updated while waiting for 391 and 392.
    /// </summary>
    private int step;

    void Start() {
        Scheduler.Call(
            () => {
                step = NewBie.Step;
                // The range is half-open: 380 is handled, while 1000 and above destroy the object.
                if (step < 380 || step >= 1000) {
                    Destroy(gameObject);
                    return;
                }
                Coroutine.DispatchService(
                    _Play(),
                    gameObject);
            }
        );
    }

    private IEnumerator _Play() {
        // Polls each frame until SceneM reports Pathing, so no branch starts in another scene.
        while (SceneM.CurrScene != "Pathing")
            yield return null;

        if (step == 380) {
            Coroutine.DispatchService(
                Step380()
                , gameObject);
        }
        else if (step == 391) {
            // Resuming past 380 skips the intro, so the mask is hidden directly.
            mask.gameObject.SetActive(false);
            Coroutine.DispatchService(
                Step392()
                , gameObject);
        }
        else if (step == 392) {
            mask.gameObject.SetActive(false);
            Coroutine.DispatchService(
                 Step1000()
                , gameObject);
        }
    }

    private IEnumerator Step380() {
        ClientLogUtil.Log(110);
        up.Play();
        down.Play();

        while(!up.isEnd || !down.isEnd) {
            yield return null;
        }


        NewbieStart_Label labelAni = GetComponent<NewbieStart_Label>();
        labelAni.Play();    

        while(labelAni.IsPlaying) {
            yield return null;
        }

        GetComponent<NewbieStart_Scale>().Play();
        yield return new WaitForMSeconds((float)200 * 10f);

        // The same reversal as the opening. The old start becomes end and stop, and the current
        // position becomes the start, so the bars return to where they began.
        up.endPos = up.stopPos = up.startPos;
        up.startPos = up.transform.localPosition;
        up.Play();
        down.endPos = down.stopPos = down.startPos;
        down.startPos = down.transform.localPosition;
        down.Play();

        while(!up.isEnd || !down.isEnd) {
            yield return null;
        }

        labelAni.Clear();

        mask.Play();

        while(!mask.isEnd || GetComponent<NewbieStart_Scale>().IsPlaying) {
            yield return null;
        }

        NewBieCache.Next();

        int soundId = 0;

        // soundId is shared across entries. C# evaluates arguments left to right, so each CityTalk
        // call writes soundId before the same CreateMenu call reads it as its last argument.
        NewbieStart_Menu menu = gameObject.AddComponent<NewbieStart_Menu>();
        menu.Play(
            NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStart3_2, "[e4751b]")
                , string.Empty
                , 31004
                , L.NewbieStart3_3
                , 50
            )
            , NewbieStart_Menu.CreateMenu(
                NewBie.CityTalk1(out soundId)
                , string.Empty
                , 0
                , Logic.ME.user.GetName()
                , soundId
            )
            , NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStart3_4, "[e4751b]")
                , string.Empty
                , 31004
                , L.NewbieStart3_5
                , 53
            )
            , NewbieStart_Menu.CreateMenu(
                NewBie.CityTalk2(out soundId)
                , string.Empty
                , 0
                , Logic.ME.user.GetName()
                , soundId
            )
        );

        while(menu.IsPlaying) {
            yield return null;
        }

        GameObject effectOb = null;
        // The effect loads while the next dialogue plays. The callback does nothing if this object
        // is gone, the step is past 380 or the scene has changed. effectOb stays null until the
        // effect loads, so the later checks skip it if it has not arrived.
        ResourceCtr.DownLoad("EffectPrefabs/ef_ui_039", (prefab) => {
            if(gameObject == null || NewBie.Step > 380 || SceneM.CurrScene != "Pathing") return;
            effectOb = GameObjectLoader.InstantiateLayer(prefab as GameObject, GameObject.Find("新界面").transform);
            effectOb.layer = LayerMask.NameToLayer("model");
            }, null, ResourceCtr.PRIORITY.HIGHT, true);

        // The same menu component is reused, and each Play starts only after the previous one
        // reports IsPlaying false.
        menu.Play(
            NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStart3_6, "[e4751b]")
                , string.Empty
                , 31004
                , L.NewbieStart3_7
                , 56
            )
            , NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStart3_8, "[e4751b]")
                , string.Empty
                , 31004
                , L.NewbieStart3_9
                , 57
            )
            , NewbieStart_Menu.CreateMenu(
                NewBie.CityTalk3(out soundId)
                , string.Empty
                , 0
                , Logic.ME.user.GetName()
                , soundId
            )
        );

        while(menu.IsPlaying) {
            yield return null;
        }

        if (effectOb != null)
            Coroutine.DispatchService(EffectPlay(effectOb), effectOb);

        // The first entry's sound id depends on the player's style: 1 or 3 gives 102, and anything
        // else gives 60.
        menu.Play(
            NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStart3_10, Logic.PlayerStyle.DescCallName(Logic.ME.user.Query<int>("style")))
                , L.NewbieStart3_11
                , 31004
                , L.NewbieStart3_12
                , Logic.ME.user.Query<int>("style") == 1 || Logic.ME.user.Query<int>("style") == 3 ? 102 : 60
            )
            , NewbieStart_Menu.CreateMenu(
                L.NewbieStart3_13
                , string.Empty
                , 30114
                , L.NewbieStart3_14
                , 61
            )
        );

        while(menu.IsPlaying) {
            yield return null;
        }

        // Assigning step inside the loop condition keeps the field in step with NewBie.Step while
        // waiting for it to reach 391.
        Logic.Operation.CmdNewbieChangeState.Go(391);
        while((step = NewBie.Step) != 391)
            yield return null;

        // 播放INCode特效
        if(effectOb != null)
            Coroutine.DispatchService(EffectPlay(effectOb), effectOb);

        // 视频
        NewbieModelPanel.ShowModel();

        // The model panel is shown for a fixed 1500 wait and hidden before Step392 takes over.
        yield return new WaitForMSeconds(1500f);

        NewbieModelPanel.ShowModel(false);

        Coroutine.DispatchService(
            Step392()
            , gameObject);
    }

    /// <summary>
    /// Destroys the effect object on every exit path. With no Animation, yield break still runs the
    /// finally block; otherwise the object is destroyed once the end clip stops playing.
    /// </summary>
    private IEnumerator EffectPlay(GameObject ob) {
        try {
            Animation animation = U3DUtil.GetComponentInChildren<Animation>(ob);
            if(animation == null) yield break;
            animation.Play("ef_ui_039_end");
            while(animation.isPlaying) {
                yield return null;
            }
            Destroy(ob);
        } finally {
            if(ob != null) Destroy(ob);
        }
    }

    // 演出火球赠予知识
    private IEnumerator Step392() {
        // Reached either from Step380 or from _Play at 391. It sends 392 and waits until
        // NewBie.Step reads 392.
        Logic.Operation.CmdNewbieChangeState.Go(392);
        while((step = NewBie.Step) != 392)
            yield return null;

        // 视频
        NewbieModelPanel.ShowModel();

        yield return new WaitForMSeconds(1500f);

        NewbieModelPanel.ShowModel(false);

        Coroutine.DispatchService(
            Step1000()
            , gameObject);
    }

    // 为新手引导封印临时代码
    private IEnumerator Step1000() {
        // Each UI piece is enabled only if it is found, so a missing object is skipped.
        var chat = GameObject.Find("新界面/主界面/Panel/ChatUI/Panel");
        if(chat != null)
            U3DUtil.FindChild(chat, "聊天栏").SetActive(true);
        if(NewbieTopMenu.intance != null)
            NewbieTopMenu.intance.gameObject.SetActive(true);
        mask.gameObject.SetActive(false);

        // NewBieCache.Next runs before state 1000 is sent, and nothing waits for NewBie.Step to
        // reach 1000.
        NewBieCache.Next();
        Logic.Operation.CmdNewbieChangeState.Go(1000);

        yield return null;
    }
}
