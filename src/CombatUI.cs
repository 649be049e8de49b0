/*
 * Shows or hides the combat widgets for a numeric state. The back button shows for 1, 5 and 6,
 * which also clears the shown fighter info. The menu and shortcut show for 3 only when someone is
 * awaiting input. The skill UI shows for 6. For 2, the shortcut is hidden and the cursor cleared.
 */
using Logic;

public static class CombatUI
{
	#region control

	public static void DrawByState(int state)
    {
		if( state == 1 || state == 5 || state == 6 )
		{
            CombatBackButton.Show();
            CombatFighterInfo.rid = string.Empty;
		}
		else
		{
            CombatBackButton.Hide();
		}

		if( state == 3 && Logic.CombatM.GetInputFor() != null )
		{
			CombatMenuController.Show();
		}
		else
		{
            CombatMenuController.Hide();
		}

		if( state == 6 )
		{
			CombateSkillUI.Show();
		}
		else
		{
			CombateSkillUI.Hide();
		}

        switch(state)
        {
            case 2:
                CombatShortcut.Hide();
                break;
            // In state 3 with nobody awaiting input, the shortcut is left as it was.
            case 3:
                if(Logic.CombatM.GetInputFor() != null)
                {
                    CombatShortcut.Show();
                }
                break;
            default:
                break;
        }

		if( state == 2 )
		{
			CCursor.Clear();
		}
    }

	#endregion
}
