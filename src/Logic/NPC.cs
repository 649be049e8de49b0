/*
 * A character that also owns an NpcMove built around itself.
 */
using Logic.LPC;

namespace Logic
{
    public class NPC : Char
    {
        public NpcMove move;

        public NPC(LPCMapping data) : base(data)
        {
            move = new NpcMove(this);
        }
    }
}
