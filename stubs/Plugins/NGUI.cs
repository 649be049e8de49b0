// NGUI 的替身 (stand-in for the NGUI kit): 游戏用到的控件与成员, 不绘制。
using UnityEngine;

public class UIWidget : MonoBehaviour
{
}

public class UILabel : UIWidget
{
    public string text = string.Empty;
}

public class UISprite : UIWidget
{
    public string spriteName = string.Empty;
}

public class UITexture : UIWidget
{
    public Texture mainTexture;
    public Shader shader;
    public float alpha = 1f;
}

/// <summary>
/// Empty here; NGUI's UIPanel gathers the widgets under it and builds their draw calls.
/// </summary>
public class UIPanel : MonoBehaviour
{
}

public class UIGrid : MonoBehaviour
{
    public float cellWidth = 100f;
    public float cellHeight = 100f;
    public int maxPerLine = 4;

    // 按子物体顺序排成格子
    public void Reposition()
    {
        int i = 0;
        foreach (Transform child in transform)
        {
            if (!child.gameObject.activeInHierarchy)
                continue;
            child.localPosition = new Vector3(cellWidth * (i % maxPerLine), -cellHeight * (i / maxPerLine), 0f);
            i++;
        }
    }
}

public static class NGUITools
{
    public static T AddChild<T>(GameObject parent) where T : Component
    {
        GameObject go = new GameObject(typeof(T).Name);
        go.transform.parent = parent.transform;
        go.layer = parent.layer;
        return go.AddComponent<T>();
    }
}

public class UIInput : UIWidget
{
    public string text = string.Empty;

    // UICamera 送来键入的字
    public void OnInput(string input)
    {
        text += input;
    }
}
