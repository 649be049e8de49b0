/*
 * Shows and removes the visual side of a combat status on one fighter, using the status row from
 * CombatStatusM. Apply shows the status font and close-up at once and may freeze the fighter's
 * animation. It then runs a coroutine that plays a one-shot apply effect, hangs a lasting effect
 * named after the status id and swaps the model or texture. Clear destroys that named effect
 * immediately; its coroutine then clears the status in logic, restores texture and model, plays a
 * one-shot clear effect and returns the fighter to idle. FindHung turns hung_point and hung_style
 * into the object that effects attach to.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class CombatStatusCtr:MonoBehaviour
{
    /// <summary>
    /// Nothing happens for an unknown status id or when this fighter object is inactive in the
    /// hierarchy.
    /// </summary>
    public void Apply( int status )
    {
        IRow row = CombatStatusM.GetStatusInfo( status );

        if(row == null || !gameObject.activeInHierarchy )
        {
            return ;
        }

        string rid = GetComponent<FighterController>().GetRid();
        Logic.Char fighter = Logic.CombatM.GetFighter( rid ) as Logic.Char;

        if( !string.IsNullOrEmpty(row.Query<string>("font")) )
        {
            CombatFontCtr.Show( row.Query<string>("font"), rid );
        }

        if( !string.IsNullOrEmpty(row.Query<string>("closeup")) )
        {
            // closeup_delay is in milliseconds; for example, 500 becomes 0.5 s.
            StatusCloseup.Show( row.Query<string>("closeup"), row.Query<int>("closeup_delay") / 1000f );
        }

        // A living fighter under a status flagged is_no_animation has its animation stopped, which
        // holds its current pose.
        if( fighter.Query<int>("action/die") == 0 && row.Query<int>("is_no_animation") == 1  )
        {
            GameObject ob = BattleField.FindFighterGameObject( rid );
            if( ob != null )
            {
                ob.animation.Stop();
            }
        }

        // The rest waits on downloads, so it runs as a coroutine on this object.
        Coroutine.DispatchService(_Apply(row, rid), gameObject);
    }

    private IEnumerator _Apply(IRow row, string rid)
    {
        int status = row.Query<int>("status_id");
        Logic.Char fighter = Logic.CombatM.GetFighter(rid) as Logic.Char;

        string applyEffect = row.Query<string>("apply_effect");
        if(!string.IsNullOrEmpty(applyEffect))
        {
            UnityEngine.GameObject prefab = null;
            UnityEngine.GameObject effectOb = null;

            // The one-shot apply effect always hangs on the fighter's shouc child, whatever the
            // row's hung settings are.
            UnityEngine.GameObject hung = FindHung(fighter, "shouc", "self");
            ResourceCtr.DownLoad(
                "EffectPrefabs/" + applyEffect,
                ob =>
                {
                    // A late result is dropped when this component is gone, its object is
                    // inactive, the status is no longer on the fighter or the hang point is
                    // missing. In those cases prefab stays null.
                    if(this == null || !gameObject.activeInHierarchy || !fighter.status.CheckCombatStatus(row.Query<int>("status_id")) || hung == null)
                    {
                        return ;
                    }

                    prefab = ob as UnityEngine.GameObject;
                },
                ResourceCtr.PRIORITY.HIGHT
            );

            float now = Time.time;
            // Waits at most 10 s. On timeout or a dropped result no effect is shown, but
            // apply_effect_len is still waited.
            while( Time.time - now < 10f && prefab == null )
            {
                yield return null;
            }

            if( prefab != null && PhoneTool.CheckPlayEffect(prefab) )
            {
                effectOb = GameObjectLoader.Instantiate( prefab, hung.transform );

                ParticleSystem[] pses = U3DUtil.GetComponentsInChildren<ParticleSystem>( effectOb );
                foreach( ParticleSystem ps in pses )
                {
                    // Emission is turned off on each particle system before ActionEffectCtl is
                    // added.
                    ps.enableEmission = false;
                }
                effectOb.AddComponent<ActionEffectCtl>();
            }

            int len = row.Query<int>("apply_effect_len");
            // apply_effect_len is in milliseconds and delays the lasting effect; for example, 800
            // waits 0.8 s.
            if(len > 0)
            {
                yield return new WaitForMSeconds(len);
            }
        }

        if( fighter.Query<int>("action/die") == 0 && !string.IsNullOrEmpty( row.Query<string>("effect_name") ) )
        {
            string hungPoint = row.Query<string>("hung_point");
            string hungStyle = row.Query<string>("hung_style");

            GameObject hung = FindHung(fighter, hungPoint, hungStyle);
            GameObject showEffect = null;

            // The lasting effect is named after the status id. Reapplying a status that is already
            // shown therefore adds no second copy, and Clear can find the effect by that name.
            if( hung != null && U3DUtil.FindChild( hung, status.ToString() ) == null )
            {
                ResourceCtr.DownLoad(
                    "EffectPrefabs/" + row.Query<string>("effect_name"),
                    ob =>
                    {
                        if(this == null || !gameObject.activeInHierarchy || !fighter.status.CheckCombatStatus(status) || hung == null)
                        {
                            return ;
                        }

                        if( !PhoneTool.CheckPlayEffect( ob as UnityEngine.GameObject ) )
                        {
                            return ;
                        }

                        showEffect = GameObjectLoader.Instantiate(ob as UnityEngine.GameObject, hung.transform);
                        showEffect.name = status.ToString();

                        ParticleSystem[] pses = U3DUtil.GetComponentsInChildren<ParticleSystem>( showEffect );
                        foreach( ParticleSystem ps in pses )
                        {
                            ps.enableEmission = false;
                        }

                        string effectAnimation = row.Query<string>("effect_animation_name");
                        // The named clip is cross-faded only when the effect has an Animation
                        // component holding that clip.
                        if( !string.IsNullOrEmpty(effectAnimation) && showEffect.animation != null && showEffect.animation.GetClip(effectAnimation) != null )
                        {
                            showEffect.animation.CrossFade(effectAnimation);
                        }
                    },
                    ResourceCtr.PRIORITY.NORMAL
                );
            }
        }

        int classID = row.Query<int>("model_id");
        // A positive model_id is a class id that ModelM turns into a model. The swap happens only
        // if ModelPreLoader already holds that model.
        if (classID > 0)
        {
            int model = ModelM.GetModelID( classID );
            GameObject prefab = ModelPreLoader.GetModel(model);

            if (prefab != null)
            {
                CombatUtil.ChangeModel(fighter, prefab, classID, model);
            }
        }

        if (!string.IsNullOrEmpty(row.Query<string>("texture")))
        {
            Texture texture = ModelPreLoader.GetTexture(row.Query<string>("texture"));
            if (texture != null)
            {
                CombatUtil.ChangeTexture(fighter, texture, row.Query<int>("replace") == 1);
            }
        }
    }

    /// <summary>
    /// Unlike Apply, this runs even when the object is inactive. The lasting effect is destroyed
    /// immediately, before the coroutine starts.
    /// </summary>
    public void Clear( int status )
    {
        IRow row = CombatStatusM.GetStatusInfo( status );

        if ( row == null )
        {
            return ;
        }

        string rid = GetComponent<FighterController>().GetRid();
        Logic.Char fighter = Logic.CombatM.GetFighter( rid ) as Logic.Char;

        if ( !string.IsNullOrEmpty( row.Query<string>("effect_name") ) )
        {
            string hungPoint = row.Query<string>("hung_point");
            string hungStyle = row.Query<string>("hung_style");

            GameObject hung = FindHung(fighter, hungPoint, hungStyle);
            if( hung != null && U3DUtil.FindChild( hung, status.ToString() ) != null )
            {
                UnityEngine.Object.DestroyImmediate( U3DUtil.FindChild( hung, status.ToString() ) );
            }
        }

        Coroutine.DispatchService( Clear( rid, row ), gameObject );
    }

    private IEnumerator Clear( string rid, IRow row )
    {
        Logic.Char fighter = Logic.CombatM.GetFighter( rid ) as Logic.Char;
        // The status is cleared in logic before any visual is restored.
        fighter.status.ClearCombatStatus( row.Query<int>("status_id") );

        // The texture is reset whenever the row's texture value is anything other than the empty
        // string.
        if( row.Query<string>("texture") != string.Empty )
        {
            CombatUtil.ResetTexture( fighter );
        }

        int classID = row.Query<int>("model_id");
        if (classID > 0)
        {
            // The fighter's own model is looked up from its rid and applied with class id -1.
            int model = ModelM.GetModelID( fighter.GetRid() );
            GameObject prefab = ModelPreLoader.GetModel(model);

            if (prefab != null)
            {
                CombatUtil.ChangeModel(fighter, prefab, -1, model);
            }

            // A fighter that is dead and has DIED status is set to the last frame of its die clip,
            // so the restored model stays lying dead.
            if (fighter.Query<int>("action/die") == 1 && fighter.status.CheckStatus( "DIED" ) )
            {
                string dieAnim;
                if((dieAnim = ModelM.GetModelInfo(CombatUtil.GetFighterModel(fighter)).Query<string>("die")) != null)
                {
                    GameObject ob;
                    if((ob = BattleField.FindFighterGameObject(fighter.GetRid())) != null && ob.animation.GetClip(dieAnim) != null)
                    {
                        ob.GetComponent<AnimationPlay>().PlayLastFrame( dieAnim );
                    }
                }
            }
        }

        string clearEffect = row.Query<string>("clear_effect");
        if(!string.IsNullOrEmpty(clearEffect))
        {
            UnityEngine.GameObject effectOb= null;
            // Uses the same shouc hang point and 10 s wait as the apply effect. There is no status
            // check here because the status has already been cleared.
            UnityEngine.GameObject hung = FindHung(fighter, "shouc", "self");

            ResourceCtr.DownLoad(
                "EffectPrefabs/" + clearEffect,
                (ob) =>
                {
					if( this == null || !gameObject.activeInHierarchy || hung == null )
					{
						return ;
					}

                    effectOb = GameObjectLoader.Instantiate( ob as GameObject, hung.transform );

                    ParticleSystem[] pses = U3DUtil.GetComponentsInChildren<ParticleSystem>( effectOb );
                    foreach( ParticleSystem ps in pses )
                    {
                        ps.enableEmission = false;
                    }

                    effectOb.AddComponent<ActionEffectCtl>();
                },
                ResourceCtr.PRIORITY.HIGHT
            );

            float now = Time.time;
            while( Time.time - now < 10f && effectOb == null )
            {
                yield return null;
            }

            // Waits clear_effect_len milliseconds before the idle animation resumes.
            int len = row.Query<int>("clear_effect_len");
            if(len > 0)
            {
                yield return new WaitForMSeconds(len);
            }
        }

        CombatStatusM.IdleAni( fighter, null, row.Query<int>("status_id") );
    }

    /// <summary>
    /// With style self, shouc is the fighter's direct shouc child, sideCenter is the centre of the
    /// fighter's own side, battleFieldCenter is the field centre, and any other point is found by a
    /// deep child search. With other styles, sideCenter is the opposing side's centre (an attacker
    /// gets center/defenser), battleFieldCenter is the same, and any other point throws.
    /// </summary>
    private GameObject FindHung(Logic.Char fighter, string point, string style)
    {
        if(style == "self")
        {
            switch(point)
            {
                case "shouc":
                    return U3DUtil.FindChild( FighterController.FindController(fighter).gameObject, "shouc" );
                case "sideCenter":
                    if(Logic.CombatM.IsActAsAttacker(fighter))
                    {
                        return GameObject.Find("center/attacker");
                    }
                    return GameObject.Find("center/defenser");
                case "battleFieldCenter":
                    return GameObject.Find("center/battlefield");
                default:
                    return U3DUtil.FindChildDeep( FighterController.FindController(fighter).gameObject, point );
            }
        }

        switch(point)
        {
                case "sideCenter":
                    if(!Logic.CombatM.IsActAsAttacker(fighter))
                    {
                        return GameObject.Find("center/attacker");
                    }
                    return GameObject.Find("center/defenser");
                case "battleFieldCenter":
                    return GameObject.Find("center/battlefield");
        }

        // Reached by any point other than sideCenter or battleFieldCenter when the style is not
        // self.
        throw new System.Exception("战斗状态配置错误");
    }
}
