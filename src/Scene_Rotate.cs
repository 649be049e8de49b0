/*
 * Each target keeps only its latest rotation in turning. An older coroutine for the same target
 * stops when it sees it has been replaced, and it still clears its own IsPlaying.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

// 演出: 绕 y 轴转到 euler 的朝向, 每秒 speed 度; clockwise 为角度增大的方向
public class Scene_Rotate
{
    // 各物体最近的转动: 后来的取代先前的
    private static Dictionary<Transform, Scene_Rotate> turning = new Dictionary<Transform, Scene_Rotate>();

    public bool IsPlaying = true;

    public static Scene_Rotate Play(GameObject owner, Transform target, Vector3 euler, float speed, bool clockwise = false)
    {
        Scene_Rotate s = new Scene_Rotate();
        turning[target] = s;
        Coroutine.DispatchService(s._Play(target, euler, speed, clockwise), owner);
        return s;
    }

    private IEnumerator _Play(Transform target, Vector3 euler, float speed, bool clockwise)
    {
        // A newer Play for this target replaces the entry, which ends this loop at its next check.
        while (turning[target] == this)
        {
            Vector3 e = target.localEulerAngles;
            // Angle still to turn in the chosen direction, wrapped to 0..360. Example: target 90,
            // current 350, clockwise: (90 - 350) % 360 = -260, +360 = 100, so 100 degrees are
            // left.
            float left = ((clockwise ? euler.y - e.y : e.y - euler.y) % 360f + 360f) % 360f;
            float step = speed * Time.deltaTime;
            // Snaps to the goal when this frame's step would reach or pass it.
            if (left <= step)
            {
                // Assigns the whole euler value, so x and z are set as well.
                target.localEulerAngles = euler;
                break;
            }
            e.y += clockwise ? step : -step;
            target.localEulerAngles = e;
            yield return null;
        }
        IsPlaying = false;
    }
}
