using Logic;
using Logic.LPC;

namespace Client
{
    // 客户端对服务器消息的处理
    public static class MsgCB
    {
        public static void Handle(string msg, LPCValue para)
        {
            switch (msg)
            {
                case "MSG_LOGIN_OK":
                    DoLogin(para.AsMapping);
                    break;
                case "MSG_OBJECT_UPDATED":
                    DoObjectUpdated(para.AsMapping);
                    break;
                case "MSG_TASK_UPDATED":
                    TaskM.SetTaskInfo(para.AsMapping["id"].AsString, para);
                    break;
            }
        }

        private static void DoLogin(LPCMapping data)
        {
            Communicate.SyncServerTime(data["server_time"] == null ? 0 : data["server_time"].AsInt);
            if (data["tasks"] != null)
                foreach (object id in data["tasks"].AsMapping.Keys)
                    TaskM.SetTaskInfo((string)id, data["tasks"].AsMapping[(string)id]);
            ME.Login(data);
        }

        // 对象的数据有变: ([ "rid" : rid, "dbase" : ([ 路径 : 值 ]) ])
        private static void DoObjectUpdated(LPCMapping para)
        {
            Property ob = Rid.FindObjectByRid(para["rid"].AsString);
            if (ob == null || para["dbase"] == null)
                return;
            LPCMapping changes = para["dbase"].AsMapping;
            string pos = ob.Query<string>("pos");
            foreach (object key in changes.Keys)
                ob.Set(key.ToString(), changes[key.ToString()]);
            // 位置变了: 携带有变
            if (changes["pos"] != null)
                ME.user.baggage.CarryChanged(new string[] { pos, ob.Query<string>("pos") });
        }
    }
}
