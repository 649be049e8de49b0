using UnityEngine;

// 一个回合的演出 (回合的演出由回放补上, 此前没有演出)
public class Scene : MonoBehaviour
{
    private static Scene playing;

    public static bool IsScenePlaying()
    {
        return playing != null;
    }

    // 放建好的演出
    public static void StartPlay()
    {
    }
}
