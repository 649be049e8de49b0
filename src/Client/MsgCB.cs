/*
 * Each server message is routed by name to the module that owns its data, and names not listed are
 * ignored. DoLogin fills state in dependent order: server time and tasks, then room and terrain,
 * then cross-war data, then ME.Login, with combat data last because BattleField.Init reads it.
 * DoObjectUpdated writes changed paths into a known object and tells the baggage when its pos
 * changed.
 */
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
                    // The task id comes from the message, and the whole message is stored as that
                    // task's info.
                    TaskM.SetTaskInfo(para.AsMapping["id"].AsString, para);
                    break;
                case "MSG_APPEAR":
                    AroundM.Appear(para.AsMapping);
                    break;
                case "MSG_DISAPPEAR":
                    AroundM.Disappear(para.AsMapping["rid"].AsString);
                    break;
                case "MSG_CROSS_FIGHTING_DETAIL":
                    CrossWarM.dbase.Set("fighting", para);
                    break;
                case "msg_cross_bet_on":
                    CrossWarM.dbase.Set("final/bet", para);
                    break;
                case "msg_cross_final_result":
                    CrossWarM.dbase.Set("final/result", para);
                    break;
                case "MSG_CHAT":
                    ChatRoomM.NewChat(para);
                    break;
                case "MSG_COMBAT_ROUND":
                    ActionFactory.AddRound(para.AsMapping);
                    break;
            }
        }

        private static void DoLogin(LPCMapping data)
        {
            // A missing server_time syncs to 0.
            Communicate.SyncServerTime(data["server_time"] == null ? 0 : data["server_time"].AsInt);
            if (data["tasks"] != null)
                foreach (object id in data["tasks"].AsMapping.Keys)
                    TaskM.SetTaskInfo((string)id, data["tasks"].AsMapping[(string)id]);
            AroundM.dbase.Set("current_room", data["room"]);
            // 进入房间: 房间的地图设好地形, 有地图则地图开始
            Terrain.mapId = AroundM.dbase.Query("current_room/map_id", -1);
            Terrain.width = AroundM.dbase.Query("current_room/width", 0);
            Terrain.height = AroundM.dbase.Query("current_room/height", 0);
            if (Terrain.mapId != -1)
                Map.Init();
            // CrossWarM.dbase is replaced before inTeam is read, so a missing cross_war gives an
            // empty mapping and inTeam false.
            CrossWarM.dbase = new Dbase(data["cross_war"] == null ? new LPCMapping() : data["cross_war"].AsMapping);
            CrossWar.inTeam = CrossWarM.dbase.Query<int>("in_team") != 0;
            ME.Login(data);
            // CombatM.dbase must be set before BattleField.Init, which queries its background.
            // Without combat data the dbase is empty and no battle field is built.
            CombatM.dbase = new Dbase(data["combat"] == null ? new LPCMapping() : data["combat"].AsMapping);
            if (data["combat"] != null)
                BattleField.Init();
        }

        // 回到房间: 离开战斗, 载入城里的场景
        public static void DoEnterRoom()
        {
            UnityEngine.Application.LoadLevel("city");
        }

        // 对象的数据有变: ([ "rid" : rid, "dbase" : ([ 路径 : 值 ]) ])
        private static void DoObjectUpdated(LPCMapping para)
        {
            Property ob = Rid.FindObjectByRid(para["rid"].AsString);
            // Updates for unknown rids, and updates without dbase, are ignored.
            if (ob == null || para["dbase"] == null)
                return;
            LPCMapping changes = para["dbase"].AsMapping;
            // The old pos is read before the changes are applied, so CarryChanged gets both old
            // and new, e.g. { "a", "b" } for a move from a to b.
            string pos = ob.Query<string>("pos");
            // Each key is a path, and its value is written into the object at that path.
            foreach (object key in changes.Keys)
                ob.Set(key.ToString(), changes[key.ToString()]);
            // 位置变了: 携带有变
            if (changes["pos"] != null)
                ME.user.baggage.CarryChanged(new string[] { pos, ob.Query<string>("pos") });
        }
    }
}
