using Logic.LPC;

namespace Logic
{
    // 玩家自己
    public class User : Char
    {
        public User(LPCMapping data) : base(data)
        {
        }
    }
}
