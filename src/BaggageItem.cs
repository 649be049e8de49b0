/*
 * Redraw finds the object by rid and shows its name, adding the amount when it is above 1, plus a
 * quality sprite taken from its color. selected only toggles the selection frame.
 */
using Logic;
using UnityEngine;

// 背包的一格: 道具的名字与数量、品质框、选中框
public class BaggageItem : MonoBehaviour
{
    public string rid;

    // 品质框; 锁住的格子显示锁
    public UISprite colorOb;

    public GameObject selectOb;

    public bool selected
    {
        set { selectOb.SetActive(value); }
    }

    public void Redraw()
    {
        Property ob = Rid.FindObjectByRid(rid);
        UILabel label = GetComponentInChildren<UILabel>();
        // An unknown or empty rid hides the quality frame and clears the label.
        colorOb.gameObject.SetActive(ob != null);
        if (ob == null)
        {
            label.text = string.Empty;
            return;
        }
        // For example, amount 3 shows "Name x3" and amount 1 shows just the name.
        label.text = ob.GetName() + (ob.GetAmount() > 1 ? " x" + ob.GetAmount() : string.Empty);
        colorOb.spriteName = ColorLPC.GetColorString(ob.Query<int>("color"));
    }
}
