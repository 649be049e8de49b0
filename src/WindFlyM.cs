/*
 * Finds the first wind_fly config row whose damage_ani equals the given animation, or null if none
 * does. It then plays one phase's clip from that row through the object's AnimationPlay and
 * returns the wait in seconds.
 */
using UnityEngine;

// 击飞: 各阶段 (up, up_stop, down, down_stop, back) 的动画与时长 (GameConfig_wind_fly)
public static class WindFlyM
{
    public static IRow GetAniInfo(string damageAni)
    {
        foreach (IRow row in GameConfig_wind_fly.instance.Values)
        {
            if (row.Query<string>("damage_ani") == damageAni)
            {
                return row;
            }
        }
        return null;
    }

    // 放一个阶段的动画, 返回要等的秒数: -1 不等 (停顿阶段则等动画放完)
    public static float Play(GameObject ob, string phase, IRow row)
    {
        string clip = row == null ? string.Empty : row.Query<string>(phase);
        if (clip.Length == 0)
        {
            return -1f;
        }
        ob.GetComponent<AnimationPlay>().Play(clip, 0f);
        int ms = row.Query<int>(phase + "_time");
        // For example a phase_time of 500 returns 0.5, and any negative time returns -1.
        return ms < 0 ? -1f : ms / 1000f;
    }
}
