/*
 * The player's own character, with a baggage and a domain built around it. UnloadProperty reads
 * the object's pos before removing it from the registry, then tells the baggage that slot changed.
 */
using Logic.LPC;

namespace Logic
{
    // 玩家自己
    public class User : Char
    {
        public Baggage baggage;
        public Domain domain;

        public User(LPCMapping data) : base(data)
        {
            baggage = new Baggage(this);
            domain = new Domain(this);
        }

        public int QueryGem()
        {
            return QueryAttrib("gem");
        }

        // 对象离开玩家 (卖出等)
        public void UnloadProperty(Property property)
        {
            string pos = property.Query<string>("pos");
            Rid.objects.Remove(property.GetRid());
            baggage.CarryChanged(new string[] { pos });
        }
    }
}
