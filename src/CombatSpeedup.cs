// 战斗加速的倍数
public static class CombatSpeedup
{
    /// <summary>
    /// Starts at 1, so combat runs at normal speed until changed.
    /// </summary>
    public static float curr = 1f;
}
