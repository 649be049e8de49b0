/*
 * Checks and clears flags in the owner's dbase under status and combat_status, where any nonzero
 * value counts as set.
 */
using Logic.LPC;

namespace Logic
{
    // 角色的状态: "status" 中的 COMBAT、DIED 等, "combat_status" 中的战斗状态 id
    public class CharStatus
    {
        private Char owner;

        public CharStatus(Char owner)
        {
            this.owner = owner;
        }

        public bool CheckStatus(string status)
        {
            return owner.dbase.Query<int>("status/" + status) != 0;
        }

        public bool CheckCombatStatus(int statusId)
        {
            return owner.dbase.Query<int>("combat_status/" + statusId) != 0;
        }

        public void ClearCombatStatus(int statusId)
        {
            // Deleting the key makes later checks read 0, so the status is no longer set.
            owner.dbase.Delete("combat_status/" + statusId);
        }
    }
}
