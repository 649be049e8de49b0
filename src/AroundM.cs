/*
 * Appear builds a Property from the server data and raises eventAppear with it. Disappear looks up
 * the rid, ignores unknown ones, removes it from Rid.objects and raises eventDisappear. dbase
 * holds the room data, which login stores under current_room.
 */
using Logic;
using Logic.LPC;

// 玩家的周围: 当前房间 (dbase 的 current_room) 与进出视野的对象
public static class AroundM
{
    public delegate void AroundHook(Property ob);

    public static event AroundHook eventAppear;
    public static event AroundHook eventDisappear;

    public static Dbase dbase = new Dbase(new LPCMapping());

    // 对象出现: 按其数据建出
    public static void Appear(LPCMapping data)
    {
        Property ob = Property.Create(data);
        if (eventAppear != null)
            eventAppear(ob);
    }

    // 对象离开: 不再登记
    public static void Disappear(string rid)
    {
        Property ob = Rid.FindObjectByRid(rid);
        if (ob == null)
            return;
        Rid.objects.Remove(rid);
        if (eventDisappear != null)
            eventDisappear(ob);
    }
}
