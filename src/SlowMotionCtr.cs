/*
 * SetEnable refuses a second enable and returns false. Disabling always succeeds and resets
 * Time.timeScale.
 */
using UnityEngine;

// 慢动作: 开启时按 scale 放慢战斗的播放速度, 关闭时恢复; 已开启则不能再开
public static class SlowMotionCtr
{
    private static bool enabled;

    public static bool SetEnable(bool enable, float scale)
    {
        if (enable && enabled)
        {
            return false;
        }
        enabled = enable;
        // Example: playSpeed 1, speed-up 2 and scale 0.5 give 1; disabling gives 2.
        Time.timeScale = enable ? CombatLoader.instance.playSpeed * CombatSpeedup.curr * scale : CombatSpeedup.curr;
        return true;
    }
}
