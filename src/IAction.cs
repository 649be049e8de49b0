/*
 * Base class for one battle action between a source and a target Char. Subclasses implement Play
 * and Abort and use the shared helpers. SetTarget resolves rids, AddEffect queues effect rows and
 * registers them for preloading, and PlayEffect spawns and orients those effects. WaitEffectEnd
 * then polls the shared EffectParam until they finish, and EndEffectAction cuts that wait short.
 * SlowmotionStart and SlowmotionEnd are meant to bracket the action with the same slowmotion
 * value.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Logic;
using Logic.LPC;

public abstract class IAction
{
    //----------------------------------------------------------------------
    protected int state;
    protected Char source;
    protected Char target;

    protected List<IRow> effectIDs;
    public Dictionary<string, object> closeUpInfo;
    public Dictionary<string, object> miracleCloseUpInfo;
    /// <summary>
    /// Spawn state shared between PlayEffect and WaitEffectEnd: the spawned instances, one
    /// decide-end flag per spawned row, and whether spawning has finished.
    /// </summary>
    protected class EffectParam
    {
        public bool isKey;
        public bool isDownload;
        public List<GameObject> effects = new List<GameObject>();
        public List<bool> isDecideEnds = new List<bool>();
    }
    protected EffectParam param = new EffectParam();

    public bool bTrail;
    public bool bShader;
    /// <summary>
    /// Time scale in thousandths, so 1000 means normal speed and 500 means half speed.
    /// </summary>
    public int slowmotion = 1000;
    public LPCValue actionPara;
    
    /// <summary>
    /// Cached by SetTarget from the Char's "actor_type" and "at" values. They keep their previous
    /// value when a lookup fails.
    /// </summary>
    protected int sourceActorType;
    protected int sourceAt;
    protected int targetActorType;
    protected int targetAt;

    //----------------------------------------------------------------------
    protected IAction()
    {
    }

    public abstract string GetName();

    public virtual bool IsPlaying()
    {
        return state == ActionState.PLAYING;
    }

    public virtual bool IsEnd()
    {
        return state == ActionState.END;
    }
    public virtual void AddEffect(IRow effectID)
    {
        if (effectIDs == null) effectIDs = new List<IRow>();
        effectIDs.Add(effectID);

        // Registering the name here lets EffectPreLoader fetch the prefab before PlayEffect needs
        // it.
        EffectPreLoader.AddEffect(effectID.Query<string>("effect_name"));
    }

    public virtual void SetTarget(string sourceRid, string targetRid)
    {
        // An empty rid leaves the current source unchanged. An unknown rid sets it to null and
        // only logs a warning.
        if (!string.IsNullOrEmpty(sourceRid))
        {
            source = Rid.FindObjectByRid(sourceRid) as Char;
            if (source == null)
            {
                Debug.LogWarning(string.Format("对象{0}不存在。", sourceRid));
            }
            else
            {
                sourceActorType = source.Query<int>("actor_type");
                sourceAt = source.Query<int>("at");
            }
        }
        if (!string.IsNullOrEmpty(targetRid))
        {
            target = Rid.FindObjectByRid(targetRid) as Char;
            if (target == null)
            {
                Debug.LogWarning(string.Format("对象{0}不存在。", targetRid));
            }
            else
            {
                targetActorType = target.Query<int>("actor_type");
                targetAt = target.Query<int>("at");
            }
        }
    }

    public void SetMsgInfo(string msg, LPCValue para) {
    }
    public void ExecuteMsg() {

    }


    public Sequence OwnerSequence { get; set; }
    /// <summary>
    /// Walks up from the sequence's parent and returns the nearest ancestor that has a Scene. The
    /// sequence's own transform is not checked, and null is returned when there is no sequence or
    /// no such ancestor.
    /// </summary>
    public Scene OwnerScene
    {
        get
        {
            Sequence seq = OwnerSequence;
            if (seq == null) return null;
            Transform trans = seq.transform;
            while (true)
            {
                trans = trans.parent;
                if (trans == null) break;
                if (trans.GetComponent<Scene>() == null) continue;
                return trans.GetComponent<Scene>();
            }
            return null;
        }
    }
    

    public abstract void Play();

    public abstract void Abort();

    /// <summary>
    /// Contains no yield other than yield break, so the whole body runs in the first MoveNext. The
    /// first loop spawns one instance per row that has both a hang point and an effect name. The
    /// second loop orients each spawned instance and starts it. Rows whose instance could not be
    /// made are absent from effectOB and are skipped.
    /// </summary>
    protected IEnumerator PlayEffect(Char source, Char target, List<IRow> effectIDs, string action, EffectParam param)
    {
        try
        {
            if (source == null || target == null)
            {
                Debug.LogWarning("源或目标不存在，无法播放特效。");
                yield break;
            }

            int count = 0;
            Dictionary<IRow, GameObject> effectOB = new Dictionary<IRow, GameObject>();
            foreach (IRow row in effectIDs)
            {
                GameObject hung = EffectM.FindEffectHung(source, target, row);
                if (hung == null) continue;
                string effect_name = row.Query<string>("effect_name");
                if (!string.IsNullOrEmpty(effect_name))
                {
                    string miracle = row.Query<string>("miracle");
                    count++;
                    // isKey becomes true if any spawned row has is_decide_end set to 1.
                    param.isDecideEnds.Add(row.Query<int>("is_decide_end")==1);
                    if (row.Query<int>("is_decide_end") == 1)
                    {
                        param.isKey = true;
                    }

                    //pop一个实例
                    GameObject ob = EffectPool.PopEffect(effect_name, hung.transform);
                    if (ob == null)
                    {
                        GameObject prefab = EffectPreLoader.GetEffect(effect_name);
                        if (prefab != null)
                        {
                            ob = EffectPool.NewEffect(prefab, hung.transform);
                        }
                    }
                    
                    if (ob != null)
                    {
                        param.effects.Add(ob);
                        effectOB[row] = ob;
                        
                        //对播放的特效进行 layer 设置
                        if (GameObject.Find("CloseUpCamera").camera.enabled)
                        {
                            ModelM.SetGameObjectLayer(ob, LayerMask.NameToLayer("close_up"));
                        }
                        else if (!string.IsNullOrEmpty(miracle) && !MiracleCloseUpStepIn.IsEnd && row.Query<int>("hung_style") == 0)
                        {
                            //卡片开启，非镜头，且特效挂在源上
                            ModelM.SetGameObjectLayer(ob, LayerMask.NameToLayer("GroupB"));
                        }
                    }
                }
            }

            // Set after spawning so that WaitEffectEnd does not mistake a still-empty list for
            // finished effects.
            param.isDownload = true;


            foreach (IRow row in effectIDs)
            {
                if (!effectOB.ContainsKey(row))
                {
                    continue;
                }
                GameObject effect = effectOB[row];
                if (effect != null && effect.transform.parent != null)
                {
                    GameObject parent = effect.transform.parent.gameObject;
                    Quaternion oldRotate = parent.transform.rotation;
                    // The parent is turned to face the other fighter, the effect's resulting world
                    // pose is captured, and then the parent is restored. This leaves only the
                    // effect facing that way, and the shared hang point is not disturbed.
                    if (row.Query<int>("need_rotate") == 1)
                    {
                        if (row.Query<int>("hung_style") == 0)
                        {
                            GameObject o = FighterController.FindController(target).gameObject;
                            parent.transform.LookAt(o.transform);
                            Quaternion nRotate = effect.transform.rotation;
                            Vector3 nPos = effect.transform.position;
                            parent.transform.rotation = oldRotate;
                            effect.transform.rotation = nRotate;
                            effect.transform.position = nPos;
                        }
                        else
                        {
                            GameObject o = FighterController.FindController(source).gameObject;
                            parent.transform.LookAt(o.transform);
                            Quaternion nRotate = effect.transform.rotation;
                            Vector3 nPos = effect.transform.position;
                            parent.transform.rotation = oldRotate;
                            effect.transform.rotation = nRotate;
                            effect.transform.position = nPos;
                        }
                    }
                    else if (ScriptM.Formula<bool>("EFFECT_NEED_CAMP_ROTATE", row.Query<int>("id")))
                    {
                        if ((row.Query<int>("hung_style") == 0 && !CombatM.IsActAsAttacker(source))
                                || ((row.Query<int>("hung_style") == 1 && !CombatM.IsActAsAttacker(target))))
                        {
                            parent.transform.Rotate(Vector3.up * 180);
                            Quaternion nRotate = effect.transform.rotation;
                            Vector3 nPos = effect.transform.position;
                            parent.transform.rotation = oldRotate;
                            effect.transform.rotation = nRotate;
                            effect.transform.position = nPos;
                        }
                    }
                    
                    //如果有动作，就播放
                    string aniName = row.Query<string>("animation");
                    if (!string.IsNullOrEmpty(aniName) && effect.animation.GetClip(aniName) != null)
                    {
                        effect.animation.Play(aniName);
                    }

                    // Gives the effect's animation events a way back to this action.
                    EffectAniEvent evt = effect.GetComponent<EffectAniEvent>();
                    if (evt != null)
                    {
                        evt.hitAction = this;
                    }

                    ActionEffectCtl aec = effect.GetComponent<ActionEffectCtl>();
                    aec.Play();
                }
            }
        }
        finally
        {
        }
    }

    protected IEnumerator PlayEffect(Char source, Char target, List<IRow> effectIDs, string action)
    {
        return PlayEffect(source, target, effectIDs, action, param);
    }

    /// <summary>
    /// Polls once per frame. It ends when param.effects is cleared, when every spawned effect is
    /// null or inactive, or after 20 seconds of Time.time. Because Time.time is scaled, a 0.5 time
    /// scale makes that 40 real seconds. Until isDownload is set it only waits.
    /// </summary>
    protected IEnumerator WaitEffectEnd()
    {
        float now = Time.time;
        while (true)
        {
            if (Time.time - now > 20)
            {
                param.effects = null;
                yield break;
            }

            if (param.effects == null)
            {
                yield break;
            }

            if (!param.isDownload)
            {
                yield return null;
                continue;
            }

            bool active = false;
            for (int i = 0; i < param.effects.Count; i++)
            {
                if (param.effects[i] != null && param.effects[i].activeInHierarchy)
                {
                    active = true;
                    break;
                }
            }
            if (active)
            {
                yield return null;
            }
            else
            {
                param.effects = null;
                yield break;
            }
        }
    }

    //fix issue:特效death时过长，导致死亡特写镜头持续到死亡特效播放完毕影响创建新镜头。
    public void EndEffectAction()
    {
        // Makes a running WaitEffectEnd exit on its next check.
        param.effects = null;
    }

    protected void SlowmotionStart()
    {
        // For example, 500 calls SetEnable(true, 0.5). If that is refused, slowmotion is reset to
        // 1000 so that SlowmotionEnd takes the plain time-scale branch.
        if (slowmotion > 0 && slowmotion != 1000)
        {
            if (!SlowMotionCtr.SetEnable(true, (float)slowmotion/1000))
            {
                slowmotion = 1000;
            }
        }
        else
        {
            // At normal speed the time scale is the combat play speed times the current speed-up.
            Time.timeScale = CombatLoader.instance.playSpeed * CombatSpeedup.curr;
        }
    }

    protected void SlowmotionEnd()
    {
        if (slowmotion > 0 && slowmotion != 1000)
        {
            SlowMotionCtr.SetEnable(false, (float)slowmotion/1000);
        }
        else
        {
            // Restores only the speed-up factor, without playSpeed.
            Time.timeScale = (float)CombatSpeedup.curr;
        }
    }
}
