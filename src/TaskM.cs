/*
 * Holds each task's LPCValue by id in one static dictionary: setting an id again replaces it, and
 * an unknown id gives null.
 */
using System.Collections.Generic;
using Logic.LPC;

// 任务: 各任务的信息 (如 "state"), 登录时与任务更新消息中得到
public static class TaskM
{
    private static Dictionary<string, LPCValue> tasks = new Dictionary<string, LPCValue>();

    public static LPCValue GetTaskInfo(string id)
    {
        LPCValue info;
        return tasks.TryGetValue(id, out info) ? info : null;
    }

    public static void SetTaskInfo(string id, LPCValue info)
    {
        tasks[id] = info;
    }
}
