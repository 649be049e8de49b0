/*
 * Sends client commands. Each nested static class has a Go method that passes a command-name
 * string, followed by its arguments in the order given, to Communicate.Send. The string, not the
 * class name, is what gets sent, so renaming a class changes nothing on the wire, while editing a
 * string does. No Go method checks its arguments, converts their types or returns a result.
 */
using Logic.LPC;

namespace Logic
{
    // 发往服务器的命令, 各以其名经 Communicate 发出
    public static class Operation
    {
        public static class CmdAddPetExSkill
        {
            public static void Go(string petRid, string bookRid, int index)
            {
                // index goes out as an int next to the two rid strings, and its range is not
                // checked here.
                Communicate.Send("CmdAddPetExSkill", petRid, bookRid, index);
            }
        }

        public static class CmdApply
        {
            public static void Go(string rid, string targetDomainAddress)
            {
                Communicate.Send("CmdApply", rid, targetDomainAddress);
            }
        }

        public static class CmdComposeFruit
        {
            /// <summary>
            /// Takes a Rid but sends only its string, so a null rid throws NullReferenceException
            /// before anything is sent.
            /// </summary>
            public static void Go(Rid rid)
            {
                Communicate.Send("CmdComposeFruit", rid.GetRid());
            }
        }

        public static class CmdComposePet
        {
            public static void Go(int id)
            {
                Communicate.Send("CmdComposePet", id);
            }
        }

        public static class CmdComposeSoulStone
        {
            public static void Go(string rid)
            {
                Communicate.Send("CmdComposeSoulStone", rid);
            }
        }

        public static class CmdCrossBetOn
        {
            public static void Go(string serverName)
            {
                Communicate.Send("CmdCrossBetOn", serverName);
            }
        }

        public static class CmdCrossCancleLookOn
        {
            public static void Go()
            {
                Communicate.Send("CmdCrossCancleLookOn");
            }
        }

        public static class CmdCrossCloseScene
        {
            public static void Go()
            {
                Communicate.Send("CmdCrossCloseScene");
            }
        }

        public static class CmdCrossMarkLookOnDist
        {
            public static void Go(string serverName)
            {
                Communicate.Send("CmdCrossMarkLookOnDist", serverName);
            }
        }

        public static class CmdDecomposeSoulStone
        {
            public static void Go(string rid, int count)
            {
                // count is sent as given. Zero or negative values are not rejected here.
                Communicate.Send("CmdDecomposeSoulStone", rid, count);
            }
        }

        public static class CmdDegradeBookLevel
        {
            public static void Go(string rid)
            {
                Communicate.Send("CmdDegradeBookLevel", rid);
            }
        }

        public static class CmdDegradeDevilLevel
        {
            public static void Go(string rid)
            {
                Communicate.Send("CmdDegradeDevilLevel", rid);
            }
        }

        public static class CmdEquip
        {
            public static void Go(string rid, string ownerRid, string pos)
            {
                Communicate.Send("CmdEquip", rid, ownerRid, pos);
            }
        }

        public static class CmdExSkillBookDecompose
        {
            public static void Go(string rid)
            {
                Communicate.Send("CmdExSkillBookDecompose", rid);
            }
        }

        public static class CmdGetComposePet
        {
            public static void Go(int id)
            {
                Communicate.Send("CmdGetComposePet", id);
            }
        }

        public static class CmdGiveupCombat
        {
            public static void Go()
            {
                Communicate.Send("CmdGiveupCombat");
            }
        }

        public static class CmdGodEquip
        {
            public static void Go(string godRid)
            {
                Communicate.Send("CmdGodEquip", godRid);
            }
        }

        public static class CmdMarkViewed
        {
            /// <summary>
            /// The LPCValue is sent unchanged, so its shape is chosen entirely by the caller.
            /// </summary>
            public static void Go(LPCValue rids)
            {
                Communicate.Send("CmdMarkViewed", rids);
            }
        }

        public static class CmdMiracleFaithBonus
        {
            public static void Go(int rank)
            {
                Communicate.Send("CmdMiracleFaithBonus", rank);
            }
        }

        public static class CmdNewbieChangeState
        {
            public static void Go(int state)
            {
                Communicate.Send("CmdNewbieChangeState", state);
            }
        }

        public static class CmdRecordNewbieOperStep
        {
            public static void Go(string step, string op, string extraInfo)
            {
                // extraInfo is sent even when null or empty. Nothing here substitutes a default.
                Communicate.Send("CmdRecordNewbieOperStep", step, op, extraInfo);
            }
        }

        public static class CmdSellProperty
        {
            public static void Go(string rid, int amount)
            {
                // amount is sent as given, with no check against what the property holds.
                Communicate.Send("CmdSellProperty", rid, amount);
            }
        }

        public static class CmdSkillBookDecompose
        {
            public static void Go(string rid)
            {
                Communicate.Send("CmdSkillBookDecompose", rid);
            }
        }

        public static class CmdSwitchProperty
        {
            public static void Go(string srcPos, string dstPos)
            {
                Communicate.Send("CmdSwitchProperty", srcPos, dstPos);
            }
        }

        public static class CmdUpgradeBookLevel
        {
            public static void Go(string rid, string costType)
            {
                Communicate.Send("CmdUpgradeBookLevel", rid, costType);
            }
        }
    }
}
