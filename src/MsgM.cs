/*
 * Delivers a server message by running the client handler and then every hook registered for that
 * message name. Hooks are stored per message and per id, so registering the same id again replaces
 * its hook, and removing an unknown message or id does nothing.
 */
using System.Collections.Generic;
using Logic.LPC;

// 服务器消息: 先由客户端处理, 再调登记的完成钩子
public static class MsgM
{
    private static Dictionary<string, Dictionary<string, MsgHook>> doneHooks = new Dictionary<string, Dictionary<string, MsgHook>>();

    public static void RegisterDoneHook(string msg, string id, MsgHook hook)
    {
        if (!doneHooks.ContainsKey(msg))
            doneHooks[msg] = new Dictionary<string, MsgHook>();
        doneHooks[msg][id] = hook;
    }

    public static void RemoveDoneHook(string msg, string id)
    {
        if (doneHooks.ContainsKey(msg))
            doneHooks[msg].Remove(id);
    }

    public static void Dispatch(string msg, LPCValue para)
    {
        Scheduler.Call(delegate()
        {
            Client.MsgCB.Handle(msg, para);
        });
        if (!doneHooks.ContainsKey(msg))
            return;
        // Loops over a copy of the hooks, so a hook can add or remove hooks for this message while
        // the loop runs. Each hook is wrapped on its own, so one that throws does not stop the
        // rest.
        foreach (MsgHook hook in new List<MsgHook>(doneHooks[msg].Values))
        {
            Scheduler.Call(delegate()
            {
                hook(msg, para);
            });
        }
    }
}
