/*
 * Show finds the camera by name and runs the close-up as a coroutine on it. The camera is on only
 * while the effect plays.
 */
using System.Collections;
using UnityEngine;

// 状态的特写: 延时后在特写相机前放出特写特效, 放完关掉相机
public static class StatusCloseup
{
    public static void Show(string closeup, float delay)
    {
        GameObject cam = GameObject.Find("CloseUpCamera");
        Coroutine.DispatchService(Play(cam, closeup, delay), cam);
    }

    private static IEnumerator Play(GameObject cam, string closeup, float delay)
    {
        // delay is multiplied by 1000 before the wait, e.g. 0.5 gives 500.
        yield return new WaitForMSeconds(delay * 1000f);
        GameObject ob = GameObjectLoader.Instantiate(ResourceLoader<GameObject, DefaultParser>.RawObject("EffectPrefabs/" + closeup), cam.transform);
        // If no object was created, the camera is left as it was.
        if (ob == null)
            yield break;
        // The effect is put on the close_up layer before the camera is turned on.
        ModelM.SetGameObjectLayer(ob, LayerMask.NameToLayer("close_up"));
        cam.camera.enabled = true;
        ob.animation.Play();
        // The start time is kept so IsAniEnd can be checked every frame.
        float now = Time.time;
        while (!U3DUtil.IsAniEnd(ob, null, now, 1))
            yield return null;
        Object.Destroy(ob);
        cam.camera.enabled = false;
    }
}
