/*
 * Drives Coroutine.Update once per frame from the service's runner object.
 */
using UnityEngine;

// 每帧推进游戏的协程
public class CoroutineRunner : MonoBehaviour
{
    void Update()
    {
        Coroutine.Update();
    }
}
