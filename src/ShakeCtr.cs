/*
 * Moves the object up and down around its resting position. Update waits until startTime, then
 * plays the shake and restores the rest position when it is over.
 */
using UnityEngine;

// 镜头震动: 延迟 delay 秒后震 time 秒, 幅度从 ampBegin 渐变到 ampEnd
public class ShakeCtr : MonoBehaviour
{
    private float ampBegin, ampEnd, startTime, time;
    private Vector3 origin;
    private bool playing;
    private float sign = 1f;

    public void StartPlay(float ampBegin, float ampEnd, float delay, float time)
    {
        // The rest position is saved only when idle, so restarting mid-shake does not save an
        // already shaken position.
        if (!playing)
        {
            origin = transform.localPosition;
        }
        playing = true;
        this.ampBegin = ampBegin;
        this.ampEnd = ampEnd;
        this.startTime = Time.time + delay;
        this.time = time;
    }

    void Update()
    {
        if (!playing || Time.time < startTime)
        {
            return;
        }
        // Fraction of the shake done, from 0 toward 1.
        float t = (Time.time - startTime) / time;
        if (t >= 1f)
        {
            transform.localPosition = origin;
            playing = false;
            return;
        }
        // The sign flips every frame, so the offset alternates up and down.
        sign = -sign;
        // Example: ampBegin 0.2, ampEnd 0 and t = 0.5 give an offset of 0.1.
        transform.localPosition = origin + Vector3.up * ((ampBegin + (ampEnd - ampBegin) * t) * sign);
    }
}
