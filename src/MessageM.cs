/*
 * Shows a message by reusing or creating a GameObject named "Message" and setting its label text,
 * so each new message replaces the last.
 */
using UnityEngine;

// 飘过的提示消息
public static class MessageM
{
    public static void ShowMessage(string msg)
    {
        GameObject go = GameObject.Find("Message");
        if (go == null)
            go = new GameObject("Message");
        if (go.GetComponent<UILabel>() == null)
            go.AddComponent<UILabel>();
        go.GetComponent<UILabel>().text = msg;
    }
}
