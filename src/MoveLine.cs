/*
 * Runs a two-leg move on localPosition. Play jumps to startPos and sets leg 1. Update moves toward
 * stopPos at speed1, then toward endPos at speed2, advancing when IsSamePoint reports arrival.
 * isEnd is true before Play and after the second leg.
 */
using UnityEngine;

// 移动: 从 startPos 以 speed1 移到 stopPos, 再以 speed2 移到 endPos
public class MoveLine : MonoBehaviour
{
    public Vector3 startPos;
    public Vector3 stopPos;
    public Vector3 endPos;
    public float speed1 = 100f;
    public float speed2 = 100f;

    private int leg = 0;

    public bool isEnd
    {
        get { return leg == 0; }
    }

    public void Play()
    {
        transform.localPosition = startPos;
        leg = 1;
    }

    void Update()
    {
        if (leg == 0)
            return;
        Vector3 target = leg == 1 ? stopPos : endPos;
        transform.localPosition = Vector3.MoveTowards(transform.localPosition, target, (leg == 1 ? speed1 : speed2) * Time.deltaTime);
        if (U3DUtil.IsSamePoint(transform.localPosition, target))
            leg = leg == 1 ? 2 : 0;
    }
}
