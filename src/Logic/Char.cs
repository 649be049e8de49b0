/*
 * A property that also builds status and skill helpers, each reading back from this character.
 */
using Logic.LPC;

namespace Logic
{
    public class Char : Property
    {
        public CharStatus status;
        public CharSkill skill;

        public Char(LPCMapping data) : base(data)
        {
            status = new CharStatus(this);
            skill = new CharSkill(this);
        }
    }
}
