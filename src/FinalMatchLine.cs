/*
 * Shows at most one of the Up and Down markers; any other value hides both.
 */
using UnityEngine;

// 对阵图的连线: -1 上方胜, 1 下方胜, 0 未赛
public class FinalMatchLine : MonoBehaviour
{
    public void SetResult(int result)
    {
        U3DUtil.FindChild(gameObject, "Up").SetActive(result == -1);
        U3DUtil.FindChild(gameObject, "Down").SetActive(result == 1);
    }
}
