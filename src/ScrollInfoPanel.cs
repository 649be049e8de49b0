/*
 * Keeps the text as a list of lines and rewrites the ScrollText's UILabel after each change.
 * Buttons are UITexture children numbered in the order they were added.
 */
using System.Collections.Generic;
using UnityEngine;

// 信息面板: 滚动文字与一排按钮 (prefabs/InfoPanel)
public class ScrollInfoPanel : MonoBehaviour
{
    public delegate void ButtonHandler(int index);

    public ScrollText scrollText;
    private List<string> lines = new List<string>();
    private List<GameObject> buttons = new List<GameObject>();

    void Awake()
    {
        // Looks on this object and its children; Redraw reads the UILabel on the object found.
        scrollText = GetComponentInChildren<ScrollText>();
    }

    public void AddString(string text)
    {
        lines.Add(text);
        Redraw();
    }

    public void UpdateText(string text)
    {
        // Replaces every line with the one text.
        lines = new List<string>(new string[] { text });
        Redraw();
    }

    public void UpdateText(List<string> lines)
    {
        // Copies the list, so later changes by the caller do not show up here.
        this.lines = new List<string>(lines);
        Redraw();
    }

    private void Redraw()
    {
        // Lines are joined with newlines, e.g. ["a", "b"] becomes "a\nb".
        scrollText.GetComponent<UILabel>().text = string.Join("\n", lines.ToArray());
    }

    public void AddButton(Texture icon, ButtonHandler handler)
    {
        // The number the handler receives is the button's position at the time it was added.
        int index = buttons.Count;
        GameObject btn = NGUITools.AddChild<UITexture>(gameObject).gameObject;
        btn.name = "Button" + index;
        btn.GetComponent<UITexture>().mainTexture = icon;
        btn.AddComponent<CButton>().ClickHandler += delegate(GameObject sender)
        {
            handler(index);
        };
        buttons.Add(btn);
    }

    public void ClearButton()
    {
        foreach (GameObject btn in buttons)
            Destroy(btn);
        // After clearing, new buttons are numbered from 0 again.
        buttons.Clear();
    }

    // 不可用的按钮变灰, 不响应点击
    public void EnableButton(int index, bool enable, bool gray)
    {
        // A disabled CButton no longer responds to clicks.
        buttons[index].GetComponent<CButton>().enabled = enable;
        // Disabled buttons are drawn at half alpha.
        buttons[index].GetComponent<UITexture>().alpha = enable ? 1f : 0.5f;
    }

    public void SetButtonCost(int index, int cost, Texture costIcon)
    {
        // Adds a child label named Cost under the button, with the cost icon on the label's own
        // object.
        UILabel label = NGUITools.AddChild<UILabel>(buttons[index]);
        label.name = "Cost";
        label.text = cost.ToString();
        label.gameObject.AddComponent<UITexture>().mainTexture = costIcon;
    }
}
