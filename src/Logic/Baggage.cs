/*
 * Derives a carrier's inventory by scanning every loaded object for those owned by the carrier
 * whose pos falls on a page; nothing but the owner is stored. Page sizes come from the owner's
 * page_size entries, free slots take the form page-0-i, and CarryChanged forwards the changed
 * positions to eventCarryChange subscribers.
 */
using System.Collections.Generic;
using Logic.LPC;

namespace Logic
{
    // 携带的对象: 各对象的 "owner" 是携带者, "pos" 为 "页-x-y"
    public class Baggage
    {
        public delegate void CarryChangeHook(string[] poses);

        public event CarryChangeHook eventCarryChange;

        private Char owner;

        public Baggage(Char owner)
        {
            this.owner = owner;
        }

        public static int PageOf(string pos)
        {
            int page;
            // The page is the text before the first dash, e.g. 141-1-0 gives 141; null or
            // non-numeric text gives -1.
            return pos != null && int.TryParse(pos.Split('-')[0], out page) ? page : -1;
        }

        public Dictionary<string, Property> GetPageCarry(int page)
        {
            Dictionary<string, Property> carry = new Dictionary<string, Property>();
            foreach (Property ob in Rid.objects.Values)
            {
                string pos = ob.Query<string>("pos");
                if (ob.Query<string>("owner") == owner.GetRid() && PageOf(pos) == page)
                    carry[pos] = ob;
            }
            return carry;
        }

        public Property GetCarryByPos(string pos)
        {
            Property ob;
            // Rebuilds the whole page to find one slot.
            return GetPageCarry(PageOf(pos)).TryGetValue(pos, out ob) ? ob : null;
        }

        public string GetCurPos(int page, string rid)
        {
            foreach (KeyValuePair<string, Property> pair in GetPageCarry(page))
                if (pair.Value.GetRid() == rid)
                    return pair.Key;
            return null;
        }

        public string GetFreePos(int page)
        {
            Dictionary<string, Property> carry = GetPageCarry(page);
            for (int i = 0; i < GetPageSize(page); i++)
                if (!carry.ContainsKey(page + "-0-" + i))
                    return page + "-0-" + i;
            return null;
        }

        // 页的大小: 携带者的 "page_size/页"
        public int GetPageSize(int page)
        {
            return owner.dbase.Query<int>("page_size/" + page);
        }

        public bool isHasPet(int classId)
        {
            // Checks the class id of each object carried on page 2.
            foreach (Property pet in GetPageCarry(2).Values)
                if (pet.GetClassID() == classId)
                    return true;
            return false;
        }

        public void CarryChanged(string[] poses)
        {
            if (eventCarryChange != null)
                eventCarryChange(poses);
        }
    }
}
