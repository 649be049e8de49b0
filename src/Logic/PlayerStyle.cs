/*
 * Gives the story's name for a player style.
 */
namespace Logic
{
    // 玩家的职业系 (style 1-5)
    public static class PlayerStyle
    {
        // 剧情中对该职业的称呼
        public static string DescCallName(int style)
        {
            string key = "PlayerStyle_" + style;
            // Looks up "PlayerStyle_<style>". When the lookup returns the key unchanged, an empty
            // string is returned instead.
            string name = L._(key);
            return name == key ? string.Empty : name;
        }
    }
}
