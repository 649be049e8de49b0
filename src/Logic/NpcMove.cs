/*
 * Reads an NPC's room number from its "rno" value as an integer.
 */
namespace Logic
{
    // NPC 的移动: 所在的房间
    public class NpcMove
    {
        private NPC owner;

        public NpcMove(NPC owner)
        {
            this.owner = owner;
        }

        public int GetRoom()
        {
            return owner.Query<int>("rno");
        }
    }
}
