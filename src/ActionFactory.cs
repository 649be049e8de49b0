using System.Collections.Generic;
using Logic.LPC;

// 服务器送来的回合排队, 逐个建成演出 (回合的演出由回放补上, 此前队列为空)
public static class ActionFactory
{
    private static Queue<LPCValue> rounds = new Queue<LPCValue>();

    public static bool HasData
    {
        get { return rounds.Count > 0; }
    }

    // 把下一个回合建成演出 (队列空时无可建)
    public static void StartScene()
    {
    }
}
