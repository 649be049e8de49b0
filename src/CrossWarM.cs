/*
 * Reads the cross-server war state from one dbase mapping: stage and timing, group, final bracket,
 * bets and the watched fight. The bracket is a schedule array of server names in match order plus
 * a result array with one entry per played round, each listing the schedule indexes of that
 * round's winners. Remaining counts, surviving indexes and bet eligibility are all derived from
 * these two arrays.
 */
using System.Collections.Generic;
using Logic;
using Logic.LPC;

// 跨服战的数据: 登录时与服务器的消息送来
public static class CrossWarM
{
    public static Dbase dbase = new Dbase(new LPCMapping());

    // group_prepare, group, final_prepare, final
    public static string GetCrossStage()
    {
        // Empty string when no stage is set.
        return dbase.Query<string>("stage", string.Empty);
    }

    // 本阶段到点的时间
    public static int GetCrossStageTime()
    {
        return dbase.Query<int>("stage_time");
    }

    public static bool IsCrossGroupFinished()
    {
        return dbase.Query<int>("group_finished") != 0;
    }

    // 本轮: ([ "stage" : "rest" 或 "gaming", "timeout" : 到点时间 ])
    public static LPCValue GetFinalRoundStage()
    {
        return dbase.Query("round_stage");
    }

    public static string GetRoundStage()
    {
        return dbase.Query<string>("round_stage/stage", string.Empty);
    }

    public static LPCValue GetGroupDesc()
    {
        return dbase.Query("group");
    }

    public static string GetGroupName()
    {
        return dbase.Query<string>("group/group");
    }

    public static string GetServerName(string server)
    {
        // Falls back to the raw server key when no display name is stored.
        return dbase.Query<string>("servers/" + server, server);
    }

    public static bool IsFinalMatch()
    {
        return GetCrossStage() == "final";
    }

    // 四强起只看最后八个服务器
    public static bool IsLastFourMatch()
    {
        return GetFinalRestNum() <= 4;
    }

    // 总决赛的赛程: 服务器按对阵顺序排列
    public static LPCValue GetFinalSchedule()
    {
        return dbase.Query("final/schedule");
    }

    public static int GetFinalServerNum()
    {
        // Needs final/schedule to be present.
        return GetFinalSchedule().AsArray.Count;
    }

    // 已赛各轮的胜者 (赛程中的下标)
    public static LPCValue GetFinalResult()
    {
        // A missing result becomes an empty array, so before any round the played-round count is
        // zero.
        return dbase.Query("final/result") ?? LPCValueFactory.CreateArray();
    }

    public static int GetFinalRestNum()
    {
        // Each played round halves the field: 8 servers with 2 rounds played gives 8 >> 2 = 2.
        return GetFinalServerNum() >> GetFinalResult().AsArray.Count;
    }

    // 剩 round 个时仍在的服务器 (赛程中的下标), 未赛到则为空
    public static List<int> GetFinalServer(int round)
    {
        List<int> list = new List<int>();
        // Before any result the full field is every schedule index; later fields come from the
        // winners list whose size equals round, e.g. with 8 servers round 4 yields the first
        // result's four indexes.
        if (round == GetFinalServerNum())
        {
            for (int i = 0; i < round; i++)
                list.Add(i);
            return list;
        }
        foreach (LPCValue r in GetFinalResult().AsArray)
            if (r.AsArray.Count == round)
                foreach (LPCValue i in r.AsArray)
                    list.Add(i.AsInt);
        return list;
    }

    public static List<string> GetFinalServerByRound(int round)
    {
        List<string> names = new List<string>();
        foreach (int i in GetFinalServer(round))
            names.Add(GetFinalSchedule().AsArray[i].AsString);
        return names;
    }

    // 各轮竞猜的花费与奖励, 以 log2(剩余数) - 1 为下标
    public static LPCValue GetBetOnDesc()
    {
        return dbase.Query("final/bet_desc");
    }

    // 本轮竞猜的服务器
    public static string GetBetOn()
    {
        // The bet key is the number of rounds played, so a bet placed in one round is not found in
        // the next.
        return dbase.Query<string>("final/bet/" + GetFinalResult().AsArray.Count);
    }

    // 本轮休息时, 尚未竞猜, 可猜仍在的服务器
    public static bool CanBetOn(string serverName)
    {
        int rest = GetFinalRestNum();
        // rest > 1 stops betting once a single winner remains.
        return GetBetOn() == null && GetRoundStage() == "rest" && rest > 1 && GetFinalServerByRound(rest).Contains(serverName);
    }

    // 观看的战斗: dist1/2, formation1/2, round, next_time, dead, winner
    public static LPCValue GetCrossFightingDetail()
    {
        return dbase.Query("fighting");
    }

    public static int GetFightingRound()
    {
        return dbase.Query<int>("fighting/round");
    }

    public static int GetNextFightingTime()
    {
        return dbase.Query<int>("fighting/next_time");
    }

    // 本服在第二方时对调, 本服总在左边
    public static bool IsReverseFormation()
    {
        return dbase.Query<string>("fighting/dist2") == dbase.Query<string>("server");
    }

    public static LPCValue GetPlayerData(string server, string rid)
    {
        return dbase.Query("players/" + server + "/" + rid);
    }

    public static bool IsPlayerDead(string rid, int index, int teamId)
    {
        // A missing dead list means nobody has fallen.
        LPCValue dead = dbase.Query("fighting/dead");
        if (dead != null)
            foreach (LPCValue v in dead.AsArray)
                if (v.AsString == rid)
                    return true;
        return false;
    }

    // 1 胜, -1 负, 0 未分胜负
    public static int GetTeamResult(int teamId)
    {
        // winner holds the winning team id, 0 meaning undecided; example: winner 2 gives 1 for
        // team 2 and -1 for team 1.
        int winner = dbase.Query<int>("fighting/winner");
        if (winner == 0)
            return 0;
        return winner == teamId ? 1 : -1;
    }
}
