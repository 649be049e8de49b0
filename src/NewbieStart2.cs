/*
 * Plays the scripted intro for newbie step 200, then hands off to step 21. Start reads NewBie.Step
 * once and destroys the object unless it is 200. _Play hides the two menu objects and the map
 * grid, runs the bar, label, scale and mask animations, drops room 720001 and starts ShowModel.
 * ShowModel spawns the effects and three models, then LookEachother turns them, plays the
 * dialogue, runs the monster onto the player, sends state 210 and dispatches NewbieStep21. The
 * private step field is shared with Update: while it is 200, Update keeps the player hidden and
 * unable to move, and ShowModel sets it to 21 to end that.
 */
using UnityEngine;
using System.Collections;

public class NewbieStart2 : MonoBehaviour {

    public MoveLine up;
    public MoveLine down;
    public NGUI_Fade mask;
    /// <summary>
    /// Copy of NewBie.Step taken in Start. Update acts only while it is 200, and ShowModel sets it
    /// to 21 so the player model can be shown again.
    /// </summary>
    private int step;
    public GameObject appearEffect;

    void Start() {
        Scheduler.Call(
            () => {
                step = NewBie.Step;
                // NewBie.Step is read only this once, inside Scheduler.Call. Any value other than
                // 200 removes the whole object, so none of the coroutines below start.
                if (step != 200) {
                    Destroy(gameObject);
                    return;
                }
                Coroutine.DispatchService(
                    _Play(),
                    gameObject);
            }
        );
    }

    void Update() {
        Scheduler.Call(
            () => {
                if (step != 200)
                    return;
                // Runs every frame while step is 200. It denies movement again and hides the
                // parent of the player's model again, so a model that appears late is still kept
                // hidden. DenyMove(0f) near the end of LookEachother is what lifts the block
                // later.
                TaskInstanceUserMoveController.DenyMove(1f);
                GameObject model = CharModel.FindModel(Logic.ME.GetRid());
                if (model != null)
                    model.transform.parent.gameObject.SetActive(false);
            }
        );
    }

    private IEnumerator _Play() {
        GameObject mainMenu = null;
        GameObject rightMenu = null;

        // The object may not exist yet, so its path is polled once per frame until it is found,
        // and RightMenu below works the same way. Both stay hidden until the end of _Play.
        mainMenu = GameObject.Find("新界面/主界面");
        while (mainMenu == null) {
            mainMenu = GameObject.Find("新界面/主界面");
            yield return null;
        }
        mainMenu.SetActive(false);
        rightMenu = GameObject.Find("新界面/RightMenu");
        while (rightMenu == null) {
            rightMenu = GameObject.Find("新界面/RightMenu");
            yield return null;
        }
        rightMenu.SetActive(false);

        // The grid children and the camera are looked up under TaskInstanceMap.map, so this waits
        // for bInit before touching them.
        while (!TaskInstanceMap.bInit) {
            yield return null;
        }

        U3DUtil.FindChild(TaskInstanceMap.map, "格子").SetActive(false);
        U3DUtil.FindChild(TaskInstanceMap.map, "格子遮罩(整体)").SetActive(false);

        Camera ca = U3DUtil.FindChild(TaskInstanceMap.map, "地图相机").camera;
        ca.orthographicSize = 1.6f;


        up.Play();
        down.Play();

        // The || keeps the loop going until both bars report isEnd.
        while (!up.isEnd || !down.isEnd) {
            yield return null;
        }


        NewbieStart_Label labelAni = GetComponent<NewbieStart_Label>();
        labelAni.Play();

        while (labelAni.IsPlaying) {
            yield return null;
        }

        GetComponent<NewbieStart_Scale>().Play();
        yield return new WaitForMSeconds((float)200 * 10f);

        // Reverses each bar. Its old startPos becomes both endPos and stopPos, and its current
        // local position becomes the new start, so the second Play moves it back to where the
        // first Play began.
        up.endPos = up.stopPos = up.startPos;
        up.startPos = up.transform.localPosition;
        up.Play();
        down.endPos = down.stopPos = down.startPos;
        down.startPos = down.transform.localPosition;
        down.Play();

        while (!up.isEnd || !down.isEnd) {
            yield return null;
        }

        labelAni.Clear();

        mask.Play();

        // Waits for whichever ends last: the mask fade or the NewbieStart_Scale animation started
        // before the bars reversed.
        while (!mask.isEnd || GetComponent<NewbieStart_Scale>().IsPlaying) {
            yield return null;
        }

        U3DUtil.FindChild(TaskInstanceMap.map, "格子").SetActive(true);
        U3DUtil.FindChild(TaskInstanceMap.map, "格子遮罩(整体)").SetActive(true);

        // Drops room 720001 and waits for it, because ShowModel places everything on that room's
        // first arrest point.
        Scene_DropRoom sdr = Scene_DropRoom.Play(gameObject, true, new int[] { 720001 });
        while (sdr.IsPlaying)
            yield return null;

        // ShowModel is dispatched, not awaited. The menus below come back after a fixed 3000 wait,
        // while ShowModel's own fixed waits alone add up to 3500, so the models are still
        // appearing when the menus return.
        Coroutine.DispatchService(
            ShowModel()
            , gameObject);

        yield return new WaitForMSeconds((float)300 * 10f);

        // Unity reports a destroyed object as null, so these checks skip a menu object that was
        // removed during the sequence.
        if (mainMenu != null) {
            mainMenu.SetActive(true);
        }
        if (rightMenu != null) {
            rightMenu.SetActive(true);
        }
    }



    private IEnumerator ShowModel() {
        // Each spawn follows the same pattern. An appearEffect instance is parented under the
        // room's child at that path and placed at the room's first arrest point plus an offset.
        // After a 500 wait, the model itself appears at that same offset.
        GameObject effect1 = GameObjectLoader.InstantiateLayer(appearEffect, U3DUtil.FindChild(TaskInstanceMap.FindRoom(720001).gameObject, "驻点/1").transform);
        effect1.transform.position = TaskInstanceArrestPoint.GetPoints(720001)[0] + new Vector3(0f, -0.25f, 0f);

        yield return new WaitForMSeconds((float)50 * 10f);

        Scene_Appear sa1 = Scene_Appear.Play(gameObject, 1001, 720001, new Vector3(0f, -0.25f, 0f));
        // Model can still be null right after Play, so this polls each frame until it is set.
        while (sa1.Model == null)
            yield return null;
        GameObject diabo = sa1.Model;
        diabo.GetComponentInChildren<NpcGO>().transform.localEulerAngles = new Vector3(0f, 180f, 0f);

        yield return new WaitForMSeconds((float)50 * 10f);

        // Moving step off 200 stops Update's per-frame DenyMove and hiding. Otherwise Update would
        // deactivate the player model's parent again right after it is reactivated below.
        step = 21;

        //人物
        GameObject effect2 = GameObjectLoader.InstantiateLayer(appearEffect, U3DUtil.FindChild(TaskInstanceMap.FindRoom(720001).gameObject, "驻点/1").transform);
        effect2.transform.position = TaskInstanceArrestPoint.GetPoints(720001)[0] + new Vector3(0.3f, 0.1f, 0f);

        yield return new WaitForMSeconds((float)50 * 10f);

        GameObject me = CharModel.FindModel(Logic.ME.GetRid());
        // The parent is moved and activated because Update deactivated the parent, not the model.
        // The model's own rotation is set to 45.
        me.transform.parent.position = TaskInstanceArrestPoint.GetPoints(720001)[0] + new Vector3(0.3f, 0.1f, 0f);
        me.transform.localEulerAngles = new Vector3(0f, 45f, 0f);
        me.transform.parent.gameObject.SetActive(true);

        Scene_ModelFadein smfi = Scene_ModelFadein.Play(gameObject, me);
        while (smfi.IsPlaying)
            yield return null;

        yield return new WaitForMSeconds((float)50 * 10f);

        //怪物
        GameObject effect3 = GameObjectLoader.InstantiateLayer(appearEffect, U3DUtil.FindChild(TaskInstanceMap.FindRoom(720001).gameObject, "驻点/1").transform);
        effect3.transform.position = TaskInstanceArrestPoint.GetPoints(720001)[0] + new Vector3(-0.3f, 0.1f, 0f);

        yield return new WaitForMSeconds((float)50 * 10f);

        sa1 = Scene_Appear.Play(gameObject, 8011, 720001, new Vector3(-0.3f, 0.1f, 0f));
        while (sa1.Model == null)
            yield return null;
        GameObject monster = sa1.Model;
        monster.GetComponentInChildren<NpcGO>().transform.localEulerAngles = new Vector3(0f, 270f, 0f);

        yield return new WaitForMSeconds((float)50 * 10f);

        Coroutine.DispatchService(
            LookEachother(diabo, me, monster)
            , gameObject);
    }

    private IEnumerator LookEachother(GameObject diabo, GameObject me, GameObject monster) {
        // Three rotations start together, but only the first one (diabo, speed 200) is waited on.
        // The other two run at speed 100 and may still be turning when the next pair starts.
        Scene_Rotate sr = Scene_Rotate.Play(gameObject, diabo.GetComponentInChildren<NpcGO>().transform, new Vector3(0f, 135f, 0f), 200f, false);
        Scene_Rotate.Play(gameObject, me.GetComponentInChildren<UserGO>().transform, new Vector3(0f, 90f, 0f), 100f, true);
        Scene_Rotate.Play(gameObject, monster.GetComponentInChildren<NpcGO>().transform, new Vector3(0f, 315f, 0f), 100f, true);
        while (sr.IsPlaying)
            yield return null;

        sr = Scene_Rotate.Play(gameObject, diabo.GetComponentInChildren<NpcGO>().transform, new Vector3(0f, 225f, 0f), 200f, true);
        Scene_Rotate.Play(gameObject, me.GetComponentInChildren<UserGO>().transform, new Vector3(0f, 45f, 0f), 100f, false);
        while (sr.IsPlaying)
            yield return null;

        NewbieStart_Menu menu = gameObject.AddComponent<NewbieStart_Menu>();
        // Seven dialogue entries are shown in order by one NewbieStart_Menu. Each passes soundId
        // 0, so no speed or sound is attached. "[e4751b]" is an NGUI color tag that fills a slot
        // in the localized format strings.
        menu.Play(
            NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStart2_13, "[e4751b]")
                , L.NewbieStart2_14
                , 31004
                , L.NewbieStart2_15
                , 0
            )
            , NewbieStart_Menu.CreateMenu(
                NewBie.SecondSceneTalk1()
                , string.Empty
                , 0
                , Logic.ME.user.GetName()
                , 0
            )
            , NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStart2_16, "[e4751b]")
                , string.Empty
                , 31004
                , L.NewbieStart2_17
                , 0
            )
            , NewbieStart_Menu.CreateMenu(
                NewBie.SecondSceneTalk2()
                , string.Empty
                , 0
                , Logic.ME.user.GetName()
                , 0
            )
            , NewbieStart_Menu.CreateMenu(
                string.Format(L.NewbieStart2_18, "[e4751b]", Logic.PlayerStyle.DescCallName(Logic.ME.user.Query<int>("style")))
                , string.Empty
                , 31004
                , L.NewbieStart2_19
                , 0
            )
            , NewbieStart_Menu.CreateMenu(
                L.NewbieStart2_20
                , string.Empty
                , 30114
                , L.NewbieStart2_21
                , 0
            )
            , NewbieStart_Menu.CreateMenu(
                L.NewbieStart2_22
                , L.NewbieStart2_23
                , 31004
                , L.NewbieStart2_24
                , 0
            )
        );

        while (menu.IsPlaying)
            yield return null;

        // The monster's root transform moves to the player's UserGO position with the attack_run
        // animation, and then the monster fades out.
        Scene_Move move = Scene_Move.Play(gameObject, monster.transform, me.GetComponentInChildren<UserGO>().transform.position, "attack_run");
        while (move.IsPlaying)
            yield return null;

        Scene_ModelFadeout fadeout = Scene_ModelFadeout.Play(gameObject, monster);
        while (fadeout.IsPlaying)
            yield return null;

        // Sends state 210 and polls NewBie.Step until it shows 210, so the next room is dropped
        // only after the change is seen.
        Logic.Operation.CmdNewbieChangeState.Go(210);
        while (NewBie.Step != 210)
            yield return null;

        step = 21;

        Scene_DropRoom.Play(gameObject, true, new int[] { 720002 });
        Scene_Arraw.ShowFlag(720002, 9);

        yield return new WaitForMSeconds((float)50 * 10f);
        // Player control returns here: the mask is hidden and DenyMove(0f) is called. Update no
        // longer overrides this because step is 21.
        mask.gameObject.SetActive(false);
        TaskInstanceUserMoveController.DenyMove(0f);

        yield return new WaitForMSeconds((float)250 * 10f);
        Coroutine.DispatchService(
            NewbieStep21.instance.Step21(false),
            NewbieStep21.instance.gameObject);
    }
}
