/*
 * Builds a chat dialog object with a title label, an NGUI input, and Send and Cancel labels made
 * clickable by CButton; Send hands the typed text with type 0 to onSend, and Cancel only destroys
 * the dialog.
 */
using UnityEngine;

// 输入聊天的对话框: 在 Input 中键入, Send 发出
public static class TypeChatDialog
{
    public delegate void SendCallback(string text, int sandType);

    public static void ShowChatDialog(string title, SendCallback onSend)
    {
        GameObject go = new GameObject("ChatDialog");
        MenuFactory.Label(go, "Title", title);
        UIInput input = NGUITools.AddChild<UIInput>(go);
        input.name = "Input";
        MenuFactory.Label(go, "Send", L.MenuFactory_OK).gameObject.AddComponent<CButton>().ClickHandler += delegate(GameObject sender)
        {
            // Destroy only takes effect at the end of the frame, so input.text can still be read
            // on the next line.
            Object.Destroy(go);
            // 普通发言
            onSend(input.text, 0);
        };
        MenuFactory.Label(go, "Cancel", L.MenuFactory_Cancel).gameObject.AddComponent<CButton>().ClickHandler += delegate(GameObject sender)
        {
            Object.Destroy(go);
        };
    }
}
