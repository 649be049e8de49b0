using System.Collections;
using UnityEngine;

/// <summary>
/// Fades a stripped afterimage clone out and then destroys it. The alpha drops from 0.6 by
/// fadeSpeed per second, so the default of 2 takes about 0.3 seconds. Below 0.52 the materials are
/// switched to a transparent unlit shader. At 60 frames per second the alpha goes 0.567, 0.533,
/// 0.5, so the switch happens on the third frame and is repeated each frame after. Both helpers
/// recurse through all child transforms.
/// </summary>
public class ReciduShaderFadeout : MonoBehaviour
{
    public float fadeSpeed = 2;

    private void Awake()
    {
        // Deferred through Scheduler, then the animation is stopped and the trail,
        // animation-controller and weapon-trail components are removed so the clone stays frozen
        // in its pose.
        Scheduler.Call(delegate ()
        {
            animation.Stop();
            //以下处理是为了拖尾特效，否则动画可以直接播放
            DestroyImmediate(gameObject.GetComponent<ReciduShader>());
            DestroyImmediate(gameObject.GetComponent<AnimationController>());
            DestroyImmediate(gameObject.GetComponent<WeaponTrail>());
            Coroutine.DispatchService(_CrossFadeout(), gameObject);
        });
    }

    IEnumerator _CrossFadeout()
    {
        float alpha = 0.6f;
        while (alpha>0)
        {
            alpha -= Time.deltaTime * fadeSpeed;
            SetFighterAlpha(gameObject, alpha);
            if (alpha < 0.52)
            {
                ChangShader(gameObject);
            }
            yield return null;
        }
        DestroyImmediate(gameObject);
    }

    private void ChangShader(GameObject o)
    {
        if (o.renderer != null && o.renderer.material != null)
        {
            foreach (Material m in o.renderer.materials)
            {
                // Only materials that expose _Color are touched, which matches the ones whose
                // alpha SetFighterAlpha can change.
                if (m.HasProperty("_Color"))
                {
                    m.shader = Shader.Find("Effect/Unlit/Transparent");
                }
            }
        }
        foreach (Transform child in o.transform)
        {
            ChangShader(child.gameObject);
        }
    }

    private void SetFighterAlpha(GameObject o, float alpha)
    {
        if (o.renderer != null && o.renderer.material != null)
        {
            foreach (Material m in o.renderer.materials)
            {
                if (m.HasProperty("_Color"))
                {
                    Color c = m.color;
                    m.color = new Color(c.r, c.g, c.b, alpha);
                }
            }
        }
        foreach (Transform child in o.transform)
        {
            SetFighterAlpha(child.gameObject, alpha);
        }
    }
}
