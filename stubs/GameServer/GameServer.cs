// 游戏服务器的替身 (stand-in for the game server): 从存档登录, 打印收到的命令,
// 只应答客户端流程等待的命令 (新手状态的改变), 并可推送任意消息; 消息在之后的一帧经 MsgM 到达。
using System;
using System.Collections.Generic;
using Logic.LPC;
using UnityEngine;

public class GameServer : MonoBehaviour
{
    private LPCMapping save;
    private List<KeyValuePair<string, LPCValue>> outbox = new List<KeyValuePair<string, LPCValue>>();

    // 起一个服务器, 连上客户端
    public static GameServer Connect(string saveText)
    {
        GameServer server = new GameObject("GameServer").AddComponent<GameServer>();
        server.save = LPCRestoreString.RestoreFromString(saveText).AsMapping;
        Communicate.server = server.Receive;
        return server;
    }

    private void Receive(string cmd, object[] args)
    {
        List<string> text = new List<string>();
        foreach (object a in args)
            text.Add(a is string ? LPCValueFactory.Create((string)a).ToString() : Convert.ToString(a, System.Globalization.CultureInfo.InvariantCulture));
        Console.WriteLine("server <- " + cmd + "(" + string.Join(", ", text.ToArray()) + ")");
        switch (cmd)
        {
            case "CmdLogin":
                Push("MSG_LOGIN_OK", LPCValueFactory.Create(save));
                break;
            case "CmdNewbieChangeState":
                LPCMapping task = LPCValueFactory.CreateMapping().AsMapping;
                task["id"] = LPCValueFactory.Create("newbie@" + save["user"].AsMapping["rid"].AsString);
                task["state"] = LPCValueFactory.Create((int)args[0]);
                Push("MSG_TASK_UPDATED", LPCValueFactory.Create(task));
                break;
        }
    }

    public void Push(string msg, LPCValue para)
    {
        outbox.Add(new KeyValuePair<string, LPCValue>(msg, para));
    }

    void Update()
    {
        KeyValuePair<string, LPCValue>[] msgs = outbox.ToArray();
        outbox.Clear();
        foreach (KeyValuePair<string, LPCValue> m in msgs)
            MsgM.Dispatch(m.Key, m.Value);
    }
}
