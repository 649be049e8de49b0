/*
 * Once Scheduler runs it, sets BattleField.background as the backdrop texture when one exists and
 * widens the backdrop's x scale by the screen aspect times 768/1024. Clicking the backdrop clears
 * the shown fighter info.
 */
using UnityEngine;

public class CombatBackground:MonoBehaviour 
{
#region mono

	void Start()
	{
        Scheduler.Call(() =>
        {
            if (BattleField.background != null)
            {
                renderer.material.mainTexture = BattleField.background;
            }

            float width = Screen.width;
            float height = Screen.height;

            if (width / height >= 4f / 3f)
            {
                transform.localScale = new Vector3(transform.localScale.x * width / height * 768f / 1024f, transform.localScale.y, transform.localScale.z);
                return;
            }

            // On screens narrower than 4:3, x is scaled by this ratio and z is divided back to 1.
            // For example, 1024×1024 gives 0.75.
            float ratio = (width / height * 768) / 1024;

            Vector3 scale = Vector3.one * ratio;
            scale.z /= ratio;

            transform.localScale = new Vector3(scale.x * transform.localScale.x, transform.localScale.y, scale.z * transform.localScale.z);
        });
	}

    void OnClick()
    {
        CombatFighterInfo.rid = string.Empty;
    }

#endregion
}
