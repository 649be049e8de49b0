/*
 * Wraps an object's rid string and keeps a global registry from rid to Property. FindObjectByRid
 * returns null for a null or unregistered rid rather than throwing.
 */
using System.Collections.Generic;

namespace Logic
{
    // 对象的 rid 与全部对象的登记
    public class Rid
    {
        public static Dictionary<string, Property> objects = new Dictionary<string, Property>();

        private string rid;

        public Rid(string rid)
        {
            this.rid = rid;
        }

        public string GetRid()
        {
            return rid;
        }

        public override string ToString()
        {
            return rid;
        }

        public static Property FindObjectByRid(string rid)
        {
            Property ob;
            return rid != null && objects.TryGetValue(rid, out ob) ? ob : null;
        }
    }
}
