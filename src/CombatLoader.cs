/*
 * Drives the combat scene. Awake builds the fighter info panel once and starts a watchdog. Start
 * waits for the fighters and the scenario object before setting loadOK; after that, Update ticks
 * BattleField and the music is chosen. DelayBuildScene and the watchdog both end the combat
 * animation once no action data is left and no scene is playing.
 */
using System.Collections;
using UnityEngine;

public class CombatLoader : MonoBehaviour 
{
    #region interface
    public static CombatLoader instance;
    /// <summary>
    /// False until an instance exists and its Start has finished waiting.
    /// </summary>
    public static bool bInit
    {
        get 
        {
            if( instance == null )
            {
                return false;
            }

            return instance.loadOK;
        }
    }
    #endregion

    private bool loadOK = false;
    public float playSpeed = 1.8f;

    private string sound = "combat_normal";

    public static void DelayBuildScene()
    {
        // Uses the static instance, so it only works after Awake.
        Coroutine.DispatchService( instance._DelayBuildScene(), instance.gameObject );
    }

    private IEnumerator _DelayBuildScene()
    {
        // Waits for the playing scene to finish before starting the next one.
        while ( Scene.IsScenePlaying() )
        {
            yield return null;
        }

        ActionFactory.StartScene();
        Scene.StartPlay();

        // When starting the scene yielded nothing to play, the animation is ended at once instead
        // of waiting for the watchdog.
        if ( !ActionFactory.HasData && !Scene.IsScenePlaying() )
        {
            Logic.CombatM.EndAnimation();
        }
    }

    private IEnumerator BuildDaemon()
    {
        while ( !loadOK )
        {
            yield return null;
        }

        while ( true )
        {
            // Every 500 ms after loading, ends the combat animation if nothing is queued or
            // playing.
            yield return new WaitForMSeconds( 500 );

            if ( !ActionFactory.HasData && !Scene.IsScenePlaying() )
            {
                Logic.CombatM.EndAnimation();
            }
        }
    }

    #region mono
    void Awake()
    {
        instance = this;

        // The Find check keeps the panel from being built a second time when a loader is created
        // again.
        if( this != null && GameObject.Find("fighterInfo") == null )
        {
            Transform model = GameObject.Find("Model").transform;
            UIPanel panel = NGUITools.AddChild<UIPanel>( model.gameObject );
            panel.name = "fighterInfo";

            panel.gameObject.AddComponent("MoveLine");
            MoveLine ctnL = panel.GetComponent<MoveLine>();

            ctnL.startPos.y = -200;
            ctnL.speed1 = 1000;
            ctnL.speed2 = 1000;

            UnityEngine.GameObject obj = ResourceLoader<GameObject,DefaultParser>.RawObject("prefabs/InfoPanel");
            GameObject infoObj = GameObjectLoader.InstantiateLayer( obj, panel.transform );
            infoObj.AddComponent( "CombatFighterInfo" );
            infoObj.name = "infoPanel";
        }

        Coroutine.DispatchService( BuildDaemon(), gameObject );
    }

    void OnDestroy()
    {
        // The deferred reset stops the chosen music and restores the time scale to 1.
        Scheduler.Call(() =>
        {
            instance = null;
            SoundPlay.StopByType(sound, true);

            Time.timeScale = 1.0f;
        });
    }

    void Update () 
    {
        if( !loadOK )
        {
            return;
        }
        BattleField.Update ();
    }

    IEnumerator Start()
    {
        while ( !FighterController.bInit )
        {
            yield return null;
        }

        while( GameObject.Find("scenario") == null )
        {
            yield return null;
        }

        loadOK = true;
        App.log.Trace("CombatLoader.cs", "战斗场景初始化完成");

        // If the player is in game but no longer has COMBAT status, the stage entry is dropped and
        // the room re-entered, and no combat music plays.
        if (Logic.ME.isInGame && !Logic.ME.user.status.CheckStatus("COMBAT"))
        {
            Logic.CombatM.dbase.Delete("stage");
            Client.MsgCB.DoEnterRoom();
            yield break;
        }

        // The boss flag wins over the arena flag; otherwise combat_normal stays.
        if (Logic.CombatM.dbase.Query("extra_data/boss", 0) == 1)
        {
            sound = "combat_boss";
        } else if (Logic.CombatM.dbase.Query("extra_data/is_arene", 0) == 1)
        {
            sound = "combat_arena";
        }
        SoundPlay.Play( SoundPlay.GetSoundFile( sound ), true, true );
    }
#endregion
}
