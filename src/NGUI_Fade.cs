/*
 * Fades a UITexture from opaque to transparent once Play is called. Update does nothing while time
 * is negative, which means not started, or once isEnd is set.
 */
using UnityEngine;

// 界面遮罩的淡出: Play 后贴图的 alpha 在一秒内降到 0
public class NGUI_Fade : MonoBehaviour
{
    private const float duration = 1f;

    public bool isEnd;
    private float time = -1f;

    public void Play()
    {
        time = 0f;
        isEnd = false;
    }

    void Update()
    {
        if (time < 0f || isEnd)
            return;
        time += Time.deltaTime;
        GetComponent<UITexture>().alpha = System.Math.Max(0f, 1f - time / duration);
        // isEnd turns true on the frame alpha reaches 0, which stops further updates until Play is
        // called again.
        isEnd = time >= duration;
    }
}
