/*
 * The step coroutine is reached through the static instance, which Awake sets to the most recently
 * awakened component.
 */
using System.Collections;
using UnityEngine;

// 新手第 21 步: 旗帜插在下一个房间后, 提示玩家走过去
public class NewbieStep21 : MonoBehaviour
{
    public static NewbieStep21 instance;

    void Awake()
    {
        instance = this;
    }

    // resume: 重新登录后接着做 (不再等)
    public IEnumerator Step21(bool resume)
    {
        if (!resume)
            yield return new WaitForMSeconds(500f);
        MessageM.ShowMessage(L.NewbieStep21_1);
    }
}
