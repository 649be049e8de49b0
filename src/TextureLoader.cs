// 玩家头像的路径
public static class TextureLoader
{
    /// <summary>
    /// Style 3 gives Textures/playerIcon/big_3; the small icon differs only in its prefix.
    /// </summary>
    public static string GetPlayerBigIcon(int style)
    {
        return "Textures/playerIcon/big_" + style;
    }

    public static string GetPlayerSmallIcon(int style)
    {
        return "Textures/playerIcon/small_" + style;
    }

    /// <summary>
    /// Goes through the string overload, so portrait 12 and "12" both give
    /// Textures/portrait/portrait_12.
    /// </summary>
    public static string GetPlayerPortraitIcon(int portraitId)
    {
        return GetPlayerPortraitIcon(portraitId.ToString());
    }

    public static string GetPlayerPortraitIcon(string portraitId)
    {
        return "Textures/portrait/portrait_" + portraitId;
    }
}
