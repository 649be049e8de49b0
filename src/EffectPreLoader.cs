/*
 * Keeps a name-to-prefab table of effects to download ahead of use. AddEffect registers a name
 * with a null slot unless EffectPool already has it. Load starts one download per non-empty
 * pending name. A finished download fills the slot, and a failed one removes the name so IsLoaded
 * does not wait on it. Every static member uses the last awakened instance.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class EffectPreLoader:MonoBehaviour
{
	private static EffectPreLoader instance;
    private Dictionary<string, GameObject> effects = new Dictionary<string, GameObject>();

	void Awake()
	{
        instance = this;
    }

    void OnDestroy()
    {
        EffectPreLoader.instance.effects = new Dictionary<string, GameObject>();
    }
	
    public static void AddEffect( string name )
    {
        if( EffectPool.Has( name ) )
        {
            return;
        }

        if( instance.effects.ContainsKey( name ) )
        {
            return;
        }

        instance.effects[name] = null;
    }

    public static GameObject GetEffect( string name )
    {
        if( instance.effects.ContainsKey( name ) )
        {
            return instance.effects[name];
        }

        return null;
    }

    public static void Load()
    {
        instance.StartLoad();
    }

    public static bool IsLoaded
	{
        get
        {
            foreach ( string i in instance.effects.Keys )
            {
                // Empty names never block loading; any other name still holding null does.
                if ( i.Length > 0 && instance.effects[i] == null )
                {
                    return false;
                }
            }

            return true;
            }
        }

    public static void Clear()
    {
        // With PhoneTool.EnableCache on, loaded prefabs are kept across Clear.
        if( instance != null && !PhoneTool.EnableCache )
        {
            instance.effects = new Dictionary<string, GameObject>();
        }
    }

    private void StartLoad()
    {
        // Keys are copied so that a download callback writing the dictionary cannot break this
        // loop.
        foreach ( string i in new List<string>( instance.effects.Keys ) )
        {
            if ( i.Length == 0 || instance.effects[i] != null )
            {
                continue;
            }

            Coroutine.DispatchService( _Load( i ), null );
        }
    }

    private IEnumerator _Load( string name )
    {
        ResourceCtr.DownLoad(
			"EffectPrefabs/" + name,
            ( o ) =>
            {
                // Results arriving after this component is destroyed are ignored.
                if( this != null )
                {
                    effects[name] = o as GameObject;
                }
            },
            ( ob ) =>
            {
                if( this != null )
                {
                    effects.Remove(name);
                }
            },
            priority: ResourceCtr.PRIORITY.HIGHT
		);

        yield return null;
    }
}
