/*
 * Play starts the walk on owner and returns a handle whose IsPlaying turns false on arrival. The
 * animation is started once and is not stopped at the end.
 */
using System.Collections;
using UnityEngine;

// 演出: target 放着 animation 动画走到 destination
public class Scene_Move
{
    private const float speed = 1.5f;

    public bool IsPlaying = true;

    public static Scene_Move Play(GameObject owner, Transform target, Vector3 destination, string animation)
    {
        Scene_Move s = new Scene_Move();
        Coroutine.DispatchService(s._Play(target, destination, animation), owner);
        return s;
    }

    private IEnumerator _Play(Transform target, Vector3 destination, string animation)
    {
        // The animation is optional; without an AnimationPlay below the target it still moves.
        AnimationPlay ap = target.GetComponentInChildren<AnimationPlay>();
        if (ap != null)
            ap.Play(animation, 0.1f);
        // Vector3.MoveTowards never overshoots, so the loop ends once IsSamePoint sees the
        // destination.
        while (!U3DUtil.IsSamePoint(target.position, destination))
        {
            // 1.5 units per second, e.g. 3 units take 2 seconds.
            target.position = Vector3.MoveTowards(target.position, destination, speed * Time.deltaTime);
            yield return null;
        }
        IsPlaying = false;
    }
}
