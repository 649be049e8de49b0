// 客户端的设置
public static class GameSetting
{
    // 整包客户端: 模型都在包内, 不用先放临时模型
    public static bool FullClient;
}
