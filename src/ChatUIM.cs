/*
 * canSay compares the user's forbid_chat time with Communicate.ServerTime and returns L.ChatUIM_1
 * while that time is still later. Send forwards text and sandType as CmdChat.
 */
using System.Collections.Generic;
using Logic;

// 聊天界面: 显示的聊天行与发言
public static class ChatUIM
{
    public static List<string> chatMsg = new List<string>();

    // 不能发言的原因, 能发言时为空
    public static string canSay
    {
        get
        {
            if (ME.user.Query<int>("forbid_chat") > Communicate.ServerTime)
                return L.ChatUIM_1;
            return string.Empty;
        }
    }

    public static void Send(string text, int sandType)
    {
        Communicate.Send("CmdChat", text, sandType);
    }
}
