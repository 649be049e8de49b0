/*
 * Uses Scene_ModelFadein.SetAlpha to go the other way. The object is deactivated only after alpha
 * is set exactly to 0, and then IsPlaying is cleared.
 */
using System.Collections;
using UnityEngine;

// 演出: 模型在半秒内淡去, 然后隐藏
public class Scene_ModelFadeout
{
    public bool IsPlaying = true;

    public static Scene_ModelFadeout Play(GameObject owner, GameObject model)
    {
        Scene_ModelFadeout s = new Scene_ModelFadeout();
        Coroutine.DispatchService(s._Play(model), owner);
        return s;
    }

    private IEnumerator _Play(GameObject model)
    {
        for (float t = 0f; t < 0.5f; t += Time.deltaTime)
        {
            // Example: at t = 0.125 alpha is 0.75.
            Scene_ModelFadein.SetAlpha(model, 1f - t / 0.5f);
            yield return null;
        }
        Scene_ModelFadein.SetAlpha(model, 0f);
        model.SetActive(false);
        IsPlaying = false;
    }
}
