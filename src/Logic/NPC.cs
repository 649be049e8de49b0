using Logic.LPC;

namespace Logic
{
    public class NPC : Char
    {
        public NPC(LPCMapping data) : base(data)
        {
        }
    }
}
