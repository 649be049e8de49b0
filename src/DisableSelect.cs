/*
 * Grays out fighters that cannot be chosen as the target of the pending command, and undoes this
 * afterwards. StartSelect reads the static type and para, checks each fighter on side 1 (slots
 * 1–6) and side 2 (slots 1–8), and calls Gray on that fighter's own DisableSelect. EndSelect calls
 * Stop on every fighter. Gray appends the material mt to the model's renderers and Stop removes it
 * again; isGray is exposed as IsDisable.
 */
using System.Collections.Generic;
using UnityEngine;
using Logic;

public class DisableSelect:MonoBehaviour
{
    public Material mt;

    /// <summary>
    /// type picks the rule. para is an item rid string for drug and an int skill id for skill, so
    /// it must match type before StartSelect is called.
    /// </summary>
    public static string type;
    public static object para;

	private bool isGray = false;

    public static void StartSelect()
    {
        Logic.Property inputFor = CombatM.GetInputFor();
        // Nothing is grayed when no fighter is awaiting input.
        if ( inputFor == null )
        {
            return ;
        }

        switch( type )
        {
            // physic grays every fighter on side 1, leaving only side 2 selectable. Any unknown
            // type grays nothing.
            case "physic":
                for( int i = 1; i <= 6; ++ i )
                {
                    Logic.Char ob1 = CombatM.GetFighter( 1, i );
                    if ( ob1 == null  )
                    {
                        continue;
                    }

					FighterController.FindController( ob1 ).GetComponent<DisableSelect>().Gray();
                }
				
				break;
            case "drug":
                for( int i = 1; i <= 6; ++ i )
                {
                    Logic.Char ob2 = CombatM.GetFighter( 1, i );
                    if ( ob2 == null  )
                    {
                        continue;
                    }

                    // drug grays any fighter on either side that the acting fighter cannot apply
                    // the item's class to.
                    if( !ItemM.CheckApply( Rid.FindObjectByRid( para as string ).GetClassID(), inputFor, ob2 )  )
                    {
						FighterController.FindController( ob2 ).GetComponent<DisableSelect>().Gray();
					}
                }

                for( int i = 1; i <= 8; ++ i )
                {
                    Logic.Char ob2 = CombatM.GetFighter( 2, i );
                    if ( ob2 == null  )
                    {
                        continue;
                    }

					if( !ItemM.CheckApply( Rid.FindObjectByRid( para as string ).GetClassID(), inputFor, ob2 )  )
					{
						FighterController.FindController( ob2 ).GetComponent<DisableSelect>().Gray();
					}
				}

				break;
            case "skill":
                for( int i = 1; i <= 6; ++ i )
                {
                    Logic.Char ob2 = CombatM.GetFighter( 1, i );
                    if ( ob2 == null  )
                    {
                        continue;
                    }

					if( !CombatM.CheckApplySkill( (int)para, inputFor, ob2 )  )
					{
						FighterController.FindController( ob2 ).GetComponent<DisableSelect>().Gray();
					}
				}

                for( int i = 1; i <= 8; ++ i )
                {
                    Logic.Char ob2 = CombatM.GetFighter( 2, i );
                    if ( ob2 == null  )
                    {
                        continue;
                    }

					if( !CombatM.CheckApplySkill( (int)para, inputFor, ob2 )  )
					{
						FighterController.FindController( ob2 ).GetComponent<DisableSelect>().Gray();
					}
				}

                // A skill usable only on the caster selects the acting fighter directly and sets
                // controller state 4.
                if(CombatM.CheckApplyMyselfOnly((int)para, inputFor))
                {
                    FighterController.currSelected = FighterController.FindController( inputFor as Logic.Char );
                    FighterController.currState = 4;
                }

                break;
        }
    }

    public static void EndSelect()
    {
        for( int i = 1; i <= 6; ++ i )
        {
            Logic.Char ob2 = CombatM.GetFighter( 1, i );
            if ( ob2 == null  )
            {
                continue;
            }

            FighterController.FindController( ob2 ).GetComponent<DisableSelect>().Stop();
        }

        for( int i = 1; i <= 8; ++ i )
        {
            Logic.Char ob2 = CombatM.GetFighter( 2, i );
            if ( ob2 == null  )
            {
                continue;
            }

            FighterController.FindController( ob2 ).GetComponent<DisableSelect>().Stop();
        }
    }

    #region interface
    public bool IsDisable
    {
        get
		{
			return isGray;
		}
    }
    #endregion

    #region operation
    private void Gray()
    {
		// Repeated calls do nothing until Stop. The flag stays unchanged when the fighter has no
		// CharModel.
		if( isGray == true )
		{
			return ;
		}
		
		GameObject model = GetModel();
		if( model == null )
		{
			return ;
		}
		
		isGray = true;
        
		Renderer[] rs = U3DUtil.GetComponentsInChildren<Renderer>( model );
		for( int i = 0; i < rs.Length; ++ i )
		{
			// Renderers whose names start with ep_shadow keep their materials.
			if( rs[i].name.StartsWith( "ep_shadow" ) )
			{
				continue;
			}
			
            // Stop recognises the appended material by this name.
            mt.name = "AppendGray";
            List<Material> ms = new List<Material>( rs[i].materials );
            ms.Add( mt );

			rs[i].materials = ms.ToArray();
		}
    }

    private void Stop()
    {
        if( isGray == false )
        {
            return ;
        }
        // The flag is cleared even when the model can no longer be found.
        isGray = false;

		var model = GetModel();
		if( model == null )
		{
			return ;
		}

		Renderer[] rs = U3DUtil.GetComponentsInChildren<Renderer>( model );
		for( int i = 0; i < rs.Length; ++ i )
		{
			if( rs[i].name.StartsWith( "ep_shadow" ) )
			{
				continue;
			}

			List<Material> ms = new List<Material>( rs[i].materials );

			// Only a trailing AppendGray material is removed, so a material appended after it
			// leaves the renderer gray.
			if( ms.Count > 0 && ms[ms.Count - 1].name.StartsWith( "AppendGray" ))
			{
				ms.RemoveAt( ms.Count - 1 );
                rs[i].materials = ms.ToArray();
			}
		}
    }
    
	/// <summary>
	/// Returns the first CharModel's object in this object or its children, or null.
	/// </summary>
	private GameObject GetModel()
	{
		CharModel cm = gameObject.GetComponentInChildren<CharModel>();
		if( cm != null )
		{
			return cm.gameObject;
		}
		return null;
	}
    #endregion
}
