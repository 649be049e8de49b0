/*
 * Receives events from effect animations. A hit event is handled one frame later: it ends
 * hitAction's effect, plays damage on its owning sequence and tries the next scene unless the
 * owning scene's nextsceneWhenHit is set. Summon events only set a flag, which is read through
 * IsSummonEventRaised.
 */
using System;
using System.Collections;
using UnityEngine;

public class EffectAniEvent : MonoBehaviour
{
	public IAction hitAction;
	public bool summonEvent;

	#region cb

	public void RaiseHitEvent()
	{
		Coroutine.DispatchService (_RaiseHitEvent (), gameObject);
	}

	private IEnumerator _RaiseHitEvent()
	{
		yield return null;

		if (hitAction == null){
			yield break;
		}

        hitAction.EndEffectAction();

		var owner = hitAction.OwnerSequence;
		if (owner == null){
			yield break;
		}

		owner.PlayDamage ();

		if (!hitAction.OwnerScene.nextsceneWhenHit) {
			Scene.TryPlayNextScene (hitAction.OwnerScene, hitAction.OwnerSequence);
		}
	}

	public void RaiseSummonEvent()
	{
		// Nothing here resets the flag, so it stays true once raised.
		summonEvent = true;
	}

	public bool IsSummonEventRaised()
	{
		return summonEvent;
	}

	public void Shake( string para )
    {
        Scheduler.Call(() =>
        {
            string[] paras = Logic.GameUtil.Explode(para, " ");
            // para holds four space-separated numbers that are passed in order to
            // ShakeCtr.StartPlay. With fewer than four, nothing shakes.
            if (paras.Length < 4)
            {
                return;
            }

            string ampb = paras[0];
            string ampe = paras[1];
            string delay = paras[2];
            string time = paras[3];

            // The close-up camera shakes while it is enabled; otherwise the combat camera shakes.
            if (GameObject.Find("CloseUpCamera").camera.enabled == false)
            {
                GameObject.Find("CombatCamera").GetComponent<ShakeCtr>().StartPlay(
                    Convert.ToSingle(ampb),
                    Convert.ToSingle(ampe),
                    Convert.ToSingle(delay),
                    Convert.ToSingle(time)
                );
            }
            else
            {
                GameObject.Find("CloseUpCamera").GetComponent<ShakeCtr>().StartPlay(
                    Convert.ToSingle(ampb),
                    Convert.ToSingle(ampe),
                    Convert.ToSingle(delay),
                    Convert.ToSingle(time)
                );
            }
        });
    }
#endregion

	public void PlaySound( string file )
	{
		// A file the pool returns null for is not played.
		if ( MusicPool.Pop( file ) == null )
		{
			return ;
		}

		SoundPlay.Play( MusicPool.Pop( file ), false, false );
	}

	public void PlaySoundWithoutCheckDup( string file )
	{
		if ( MusicPool.Pop( file ) == null )
		{
			return ;
		}

		SoundPlay.PlayWithoutCheckDup( MusicPool.Pop( file ), false, false );
	}
}
