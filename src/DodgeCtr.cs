/*
 * Plays a dodge on the fighter's model. It pauses the model's animation, enables ReciduShader and
 * slides the model by offset while slowing down. It then holds for stopTime seconds, slides back
 * at twice speed, disables the shader and resumes the animation.
 */
using System.Collections;
using UnityEngine;

public class DodgeCtr : MonoBehaviour
{
    private bool bPlaying = false;

    public Vector3 offset = new Vector3(0.8f, 0f, -2.4f);
    public float speed = 4f, a = 2f;

    public float stopTime = 0.1f;

    public bool IsEnd
    {
        get
        {
            return !bPlaying;
        }
    }

    public void StartPlay()
    {
        // A dodge that is already running is not restarted; the completion callback clears
        // bPlaying.
        if (bPlaying)
        {
            return;
        }

        bPlaying = true;
        Coroutine.DispatchService( _Play(), gameObject, () =>
        {
            bPlaying = false;
        });
    }

    private IEnumerator _Play()
    {
        Transform t = GetComponentInChildren<CharModel>().transform;
        string rid = t.GetComponent<CharModel>().rid;
        
        AnimationPlay ap = t.GetComponent<AnimationPlay>();
        if (ap == null)
        {
            bPlaying = false;
            yield break;
        }
        float oSpeed = ap.Pause();
        
        Vector3 oPos = t.localPosition;

        ReciduShader.SetEnable(rid, true, 0f);

        float startSpeed = speed;
        Vector3 target = oPos + offset;
        while (t != null && !U3DUtil.IsSamePoint(t.localPosition, target) )
        {
            // Speed drops by a per second down to a floor of 0.5. For example, speed 4 and a 2
            // give 2 after one second and 0.5 from 1.75 s on.
            startSpeed -= a * Time.deltaTime;
            if (startSpeed <= 0.5)
            {
                startSpeed = 0.5f;
            }
            t.localPosition = Vector3.MoveTowards(t.localPosition, target, Time.deltaTime * startSpeed);
            yield return null;
        }

		// stopTime is in seconds, so 0.1 waits 100 ms.
		yield return new WaitForMSeconds( 1000f * stopTime );

        while (t != null &&  !U3DUtil.IsSamePoint(t.localPosition, oPos))
        {
            t.localPosition = Vector3.MoveTowards(t.localPosition, oPos, Time.deltaTime * speed * 2);
            yield return null;
        }

        // If the model was destroyed, the shader and animation are left as they are.
        if (t == null)
        {
            bPlaying = false;
            yield break;
        }

        ReciduShader.SetEnable(rid, false);
        ap.Resume(oSpeed);

        bPlaying = false;
    }
}
