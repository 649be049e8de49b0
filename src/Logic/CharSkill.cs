/*
 * Reads the owner's skills mapping on each call.
 */
using Logic.LPC;

namespace Logic
{
    // 角色的技能: "skills" 映射, 技能 id 到等级
    public class CharSkill
    {
        private Char owner;

        public CharSkill(Char owner)
        {
            this.owner = owner;
        }

        public LPCMapping GetAllSkills()
        {
            LPCValue skills = owner.Query("skills");
            // With no skills a new empty mapping is returned, so changes to it are not stored on
            // the character.
            return skills == null ? new LPCMapping() : skills.AsMapping;
        }
    }
}
