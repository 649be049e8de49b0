// 当前地图的地形: 地图 id (没有地图时为 -1) 与宽高 (格数, 每格 32 像素), 由载入地图者设置
public static class Terrain
{
    public static int mapId = -1;
    public static int width;
    public static int height;
}
