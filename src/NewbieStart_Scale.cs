/*
 * Play starts a coroutine on this object and sets IsPlaying, which turns false once the scale
 * reaches its end value.
 */
using System.Collections;
using UnityEngine;

// 序幕之后拉近画面: 序幕物体在三秒内放大到 1.5 倍
public class NewbieStart_Scale : MonoBehaviour
{
    private const float duration = 3f;

    public bool IsPlaying { get; set; }

    public void Play()
    {
        IsPlaying = true;
        Coroutine.DispatchService(_Play(), gameObject);
    }

    private IEnumerator _Play()
    {
        Vector3 from = transform.localScale;
        for (float t = 0f; t < duration; t += Time.deltaTime)
        {
            // Linear growth, e.g. at t = 1.5 the factor is 1 + 0.5 × 1.5 / 3 = 1.25.
            transform.localScale = from * (1f + 0.5f * t / duration);
            yield return null;
        }
        // Sets the exact end scale, because the loop stops while the last factor is still a little
        // below 1.5.
        transform.localScale = from * 1.5f;
        IsPlaying = false;
    }
}
