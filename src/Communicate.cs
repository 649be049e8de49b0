/*
 * Sends commands through a pluggable server delegate and estimates server time from the last sync
 * plus the local time elapsed since.
 */
using Logic;
using Logic.LPC;
using UnityEngine;

// 与服务器的连接: 命令由 Send 发出, 消息经 MsgM 到达
public static class Communicate
{
    public delegate void SendFunc(string cmd, object[] args);

    // 连接上的服务器
    public static SendFunc server;

    private static int serverTime;
    private static float syncTime;

    public static int ServerTime
    {
        // Example: synced to 1000 at Time.time 50; at Time.time 62.7 this gives 1000 + (int)12.7 =
        // 1012.
        get { return serverTime + (int)(Time.time - syncTime); }
    }

    public static void SyncServerTime(int time)
    {
        serverTime = time;
        syncTime = Time.time;
    }

    public static void Send(string cmd, params object[] args)
    {
        // Without a server the command is dropped with a warning, not queued.
        if (server == null)
        {
            Debug.LogWarning("not connected: " + cmd);
            return;
        }
        server(cmd, args);
    }

    public static void Login(string account)
    {
        Send("CmdLogin", account);
    }
}
