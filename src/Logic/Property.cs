/*
 * Base game object built from an LPC mapping: dbase wraps the data and rid is read from its 'rid'
 * key. Create picks User, NPC, Char, Item or plain Property from the 'type' entry. It registers
 * the object in Rid.objects by rid, replacing any earlier object with the same rid. The getters
 * read dbase keys with defaults: a missing name gives an empty string and a missing amount gives
 * 1.
 */
using Logic.LPC;

namespace Logic
{
    // 游戏对象: 道具、角色、NPC 的基类
    public class Property
    {
        public Dbase dbase;
        public Rid rid;

        public Property(LPCMapping data)
        {
            dbase = new Dbase(data);
            rid = new Rid(dbase.Query<string>("rid"));
        }

        // 按数据的 type 建出对象并登记
        public static Property Create(LPCMapping data)
        {
            Property ob;
            // A missing or unknown type gives a plain Property.
            string type = data["type"] == null ? string.Empty : data["type"].AsString;
            if (type == "user")
                ob = new User(data);
            else if (type == "npc")
                ob = new NPC(data);
            else if (type == "char")
                ob = new Char(data);
            else if (type == "item")
                ob = new Item(data);
            else
                ob = new Property(data);
            Rid.objects[ob.GetRid()] = ob;
            return ob;
        }

        public string GetRid()
        {
            return rid.GetRid();
        }

        public int GetClassID()
        {
            return dbase.Query<int>("class_id");
        }

        public string GetName()
        {
            return dbase.Query<string>("name", string.Empty);
        }

        public int GetAmount()
        {
            return dbase.Query<int>("amount", 1);
        }

        public int QueryAttrib(string attrib)
        {
            return dbase.Query<int>(attrib);
        }

        public LPCValue Query(string path)
        {
            return dbase.Query(path);
        }

        public T Query<T>(string path)
        {
            return dbase.Query<T>(path);
        }

        // 第二个参数为 false: 只查对象自己的数据 (调用处都传 false)
        public T Query<T>(string path, bool basic)
        {
            // basic is not read, so both values query the same path as Query<T>(path).
            return dbase.Query<T>(path);
        }

        // 神器的 id (不是神器为 0)
        public int GetGodEquipId()
        {
            return dbase.Query<int>("god_equip");
        }

        public void Set(string path, LPCValue value)
        {
            dbase.Set(path, value);
        }
    }
}
