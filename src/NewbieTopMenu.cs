/*
 * Awake stores the component in the static intance and deactivates its object while NewBie.Step is
 * below 1000.
 */
using UnityEngine;

// 顶部菜单: 新手引导到 1000 之前隐藏
public class NewbieTopMenu : MonoBehaviour
{
    public static NewbieTopMenu intance;

    void Awake()
    {
        intance = this;
        if (NewBie.Step < 1000)
            gameObject.SetActive(false);
    }
}
