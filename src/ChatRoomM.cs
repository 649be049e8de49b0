/*
 * NewChat appends a line to ChatUIM.chatMsg, with the speaker's name wrapped in NGUI colour
 * markup, and then raises eventNewChat.
 */
using Logic.LPC;

// 聊天室: 收到的聊天
public static class ChatRoomM
{
    public delegate void NewChatHook(LPCValue msg);

    public static event NewChatHook eventNewChat;

    // 新的聊天: ([ "name" : 说话人, "text" : 内容 ])
    public static void NewChat(LPCValue msg)
    {
        ChatUIM.chatMsg.Add("[46bfb8]" + msg.AsMapping["name"].AsString + "：[-]" + msg.AsMapping["text"].AsString);
        if (eventNewChat != null)
            eventNewChat(msg);
    }
}
