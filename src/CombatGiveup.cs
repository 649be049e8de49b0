/*
 * On confirmation, sends the give-up command, switches auto combat off and saves this player's
 * auto_search flag as 0.
 */
using UnityEngine;

public class CombatGiveup:MonoBehaviour
{
#region mono
	void OnClick()
    {
        MenuFactory.ShowBoolDialog(L.CombatGiveup_1, string.Empty, ( dialog ) =>
        {
            Logic.Operation.CmdGiveupCombat.Go();

            InstanceAutoCombat.auto = false;
            PlayerPrefs.SetInt("auto_search_" + Logic.ME.GetRid(), 0);
        }, null);
    }
#endregion
}
