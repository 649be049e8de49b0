// 品质颜色: 颜色值 (193 白 ~ 197 橙) 的名字与 NGUI 颜色标记
public static class ColorLPC
{
    /// <summary>
    /// Any value not listed, 193 included, falls back to white.
    /// </summary>
    public static string GetColorString(int color)
    {
        switch (color)
        {
            case 194:
                return "green";
            case 195:
                return "blue";
            case 197:
                return "orange";
            case 196:
                return "gold";
        }
        return "white";
    }

    /// <summary>
    /// Any name not listed, white included, gives the grey tag [d9d9d9].
    /// </summary>
    public static string GetNGUIColor(string color)
    {
        switch (color)
        {
            case "green":
                return "[46bfb8]";
            case "blue":
                return "[4f9ff0]";
            case "orange":
                return "[e4751b]";
            case "gold":
                return "[ffc75a]";
        }
        return "[d9d9d9]";
    }

    /// <summary>
    /// Example: 195 gives 'blue', which gives '[4f9ff0]'.
    /// </summary>
    public static string GetNGUIColor(int color)
    {
        return GetNGUIColor(GetColorString(color));
    }
}
