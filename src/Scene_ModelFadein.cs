/*
 * Play starts the fade on owner and returns a handle whose IsPlaying turns false at full opacity.
 * SetAlpha is also used by Scene_Appear and Scene_ModelFadeout.
 */
using System.Collections;
using UnityEngine;

// 演出: 模型的各材质在半秒内由透明变为不透明
public class Scene_ModelFadein
{
    public bool IsPlaying = true;

    public static Scene_ModelFadein Play(GameObject owner, GameObject model)
    {
        Scene_ModelFadein s = new Scene_ModelFadein();
        Coroutine.DispatchService(s._Play(model), owner);
        return s;
    }

    // 设所有材质的 alpha
    public static void SetAlpha(GameObject model, float alpha)
    {
        foreach (Renderer r in model.GetComponentsInChildren<Renderer>())
            foreach (Material m in r.materials)
            {
                // Color is a struct, so it is copied, changed and assigned back.
                Color c = m.color;
                c.a = alpha;
                m.color = c;
            }
    }

    private IEnumerator _Play(GameObject model)
    {
        for (float t = 0f; t < 0.5f; t += Time.deltaTime)
        {
            // Example: at t = 0.25 alpha is 0.5.
            SetAlpha(model, t / 0.5f);
            yield return null;
        }
        // Sets exactly 1, since the loop ends just short of it.
        SetAlpha(model, 1f);
        IsPlaying = false;
    }
}
