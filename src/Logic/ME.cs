/*
 * Keeps the client's own player state: the logged-in user, a separate Dbase and an in-game flag.
 * Login clears the global object registry, builds the user and then any listed objects from the
 * server data, and only then sets isInGame and raises eventLoginOK.
 */
using Logic.LPC;

namespace Logic
{
    // 本客户端的玩家
    public static class ME
    {
        public delegate void LoginOKHook();

        public static event LoginOKHook eventLoginOK;

        public static User user;
        public static Dbase dbase = new Dbase(new LPCMapping());
        public static bool isInGame;

        public static string GetRid()
        {
            return user == null ? null : user.GetRid();
        }

        // 登录成功: 建出玩家与其对象
        public static void Login(LPCMapping data)
        {
            Rid.objects.Clear();
            user = (User)Property.Create(data["user"].AsMapping);
            if (data["objects"] != null)
                foreach (LPCValue ob in data["objects"].AsArray)
                    Property.Create(ob.AsMapping);
            isInGame = true;
            if (eventLoginOK != null)
                eventLoginOK();
        }
    }
}
