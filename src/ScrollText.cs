/*
 * ShowLastText sets firstLine to the index of the label's last line, e.g. "a\nb\nc" gives 2; empty
 * text gives 0.
 */
using UnityEngine;

// 滚动的文字
public class ScrollText : MonoBehaviour
{
    public int maxWidth;
    public int firstLine;

    // 滚到最后一行
    public void ShowLastText()
    {
        UILabel label = GetComponent<UILabel>();
        firstLine = label.text.Length == 0 ? 0 : label.text.Split('\n').Length - 1;
    }
}
