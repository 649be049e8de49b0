/*
 * An item property whose equipment check is handed to PropertyM.IsEquipment.
 */
using Logic.LPC;

namespace Logic
{
    public class Item : Property
    {
        public Item(LPCMapping data) : base(data)
        {
        }

        public bool IsEquipment()
        {
            return PropertyM.IsEquipment(this);
        }
    }
}
