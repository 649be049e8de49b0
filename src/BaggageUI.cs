/*
 * Awake records the instance and defaults player to the logged-in rid. The textures are the button
 * and wealth icons. ShowGem and ShowMoney put the gem count or the money attribute into wealth's
 * label, with the matching icon on the texture of the same object.
 */
using Logic;
using UnityEngine;

// 背包界面: 信息面板、按钮与花费的贴图、当前选中的角色
public class BaggageUI : MonoBehaviour
{
    public static BaggageUI instance;

    // 道具用在谁身上: 玩家或宠物的 rid
    public static string player;

    public ScrollInfoPanel info;
    public BaggageTotemContainer btc;
    public BaggageEquipContainer bec;
    public UILabel wealth;
    public Texture btClose, btGodEquip, btSell, btEquip, btUse, btRefine, btBookup0, btBookup1, btBookdown, btRemould, btSynthetic, btUpgrade;
    public Texture iconGem, iconLineage, iconMoney;

    void Awake()
    {
        instance = this;
        player = ME.GetRid();
    }

    // 去掉道具的按钮; 第一个按钮总是关闭背包, 道具的按钮从 1 起
    public void HideBtnIcons()
    {
        info.ClearButton();
        // Every button is cleared, leaving only Close, which destroys the bag object.
        info.AddButton(btClose, delegate(int index)
        {
            Destroy(gameObject);
        });
    }

    public void ShowGem()
    {
        ShowWealth(ME.user.QueryGem(), iconGem);
    }

    public void ShowMoney()
    {
        ShowWealth(ME.user.QueryAttrib("money"), iconMoney);
    }

    private void ShowWealth(int amount, Texture icon)
    {
        wealth.text = amount.ToString();
        wealth.GetComponent<UITexture>().mainTexture = icon;
    }
}
