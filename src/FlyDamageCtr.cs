/*
 * Plays a knock-into-the-air hit on a fighter by attaching this component and running its phases
 * in a coroutine: rise, hang, fall, land and, unless the hit kills, recover. Play is the entry
 * point and restarts any sequence already running on the target. Battle code polls IsEnd or
 * CheckFly to wait for the landing. Each phase asks WindFlyM for a length and then waits on that
 * length or on AnimationPlay.
 */
using UnityEngine;
using System.Collections;

public class FlyDamageCtr : MonoBehaviour
{
    /// <summary>
    /// Set by StartPlay and cleared only in the death path of _Play. Non-death sequences remove the
    /// component instead, which IsEnd also reads as finished.
    /// </summary>
    bool bPlaying = false;

    public static void Play(GameObject target, string damageAni, bool isDie)
    {
        FlyDamageCtr fly = target.GetComponent<FlyDamageCtr>();
        // An existing controller is stopped and removed at once, so only the fresh instance added
        // below is left for IsEnd to find.
        if (fly != null)
        {
            target.GetComponent<AnimationPlay>().Stop();
            fly.StopAllCoroutines();
            DestroyImmediate(fly);
        }
        fly = target.AddComponent<FlyDamageCtr>();
        fly.StartPlay(damageAni, isDie);
    }

    public static bool IsEnd(GameObject target)
    {
        if (target == null)
        {
            return true;
        }

        FlyDamageCtr fly = target.GetComponent<FlyDamageCtr>();
        // A missing component or a cleared flag both count as ended.
        bool bInvailed = fly == null || fly.bPlaying == false;
        return bInvailed;
    }

    public static bool CheckFly(Logic.Char fighter)
    {
        GameObject target = BattleField.FindFighterGameObject(fighter.GetRid());
        return !IsEnd(target);
    }

    //----------------------------------------------------------------------
    void StartPlay(string damageAni, bool isDie)
    {
        bPlaying = true;
        StartCoroutine(_Play(damageAni, isDie));
    }

    IEnumerator _Play(string damageAni, bool isDie)
    {
        try
        {
            IRow row = WindFlyM.GetAniInfo(damageAni);
            AnimationPlay ap = GetComponent<AnimationPlay>();
            float now = Time.time;
            float len = WindFlyM.Play(this.gameObject, "up", row);
            while(ap.IsPlaying && len != -1 && Time.time - now < len) yield return null;

            now = Time.time;
            len = WindFlyM.Play(this.gameObject, "up_stop", row);
            // In a hold phase, a positive length is a fixed wait and a negative one waits for the
            // clip to end. Zero moves straight on.
            if (len > 0)
            {
                yield return new WaitForSeconds(len);
            }
            if (len < 0)
            {
                while (ap.IsPlaying && !U3DUtil.IsAniEnd(this.gameObject, null, now, 1))
                {
                    yield return null;
                }
            }

            now = Time.time;
            len = WindFlyM.Play(this.gameObject, "down", row);
            while(ap.IsPlaying && len != -1 && Time.time - now < len) yield return null;

            now = Time.time;
            len = WindFlyM.Play(this.gameObject, "down_stop", row);
            if (len > 0)
            {
                yield return new WaitForSeconds(len);
            }
            if (len < 0)
            {
                while (ap.IsPlaying && !U3DUtil.IsAniEnd(this.gameObject, null, now, 1))
                {
                    yield return null;
                }
            }

            if (isDie == false)
            {
                now = Time.time;
                len = WindFlyM.Play(this.gameObject, "back", row);
                while (ap.IsPlaying && len != -1 && Time.time - now < len) yield return null;
            }
        }
        finally
        {
            // A dying fighter keeps the component with bPlaying false, so it stays in its landed
            // state. A survivor drops it after "back".
            if (isDie)
            {
                bPlaying = false;
            }
            else
            {
                DestroyImmediate(this);
            }
        }
    }
}
