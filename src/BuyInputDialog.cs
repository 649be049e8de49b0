/*
 * The dialog is built through MenuFactory. One closure, change, serves both step buttons and the
 * first draw. n is captured by change and by OK and carries the chosen count to onOk.
 */
using UnityEngine;

// 数量对话框: 单价与数量 (Minus、Plus 在 min 与 max 之间), Total 为总价
public static class BuyInputDialog
{
    public static void ShowDialog(string title, string text, string priceLabel, string price, string countLabel, int count, int min, int max,
                                  MenuFactory.IntCallback onOk, MenuFactory.DialogCallback onCancel, int unitPrice)
    {
        GameObject go = MenuFactory.Open("BuyInputDialog", title, text);
        MenuFactory.Label(go, "Price", priceLabel + price);
        UILabel countText = MenuFactory.Label(go, "Count", string.Empty);
        UILabel total = MenuFactory.Label(go, "Total", string.Empty);
        int n = count;
        CButton.ClickDelegate change = delegate(GameObject sender)
        {
            // Minus never goes below min and Plus never above max. With min 1, max 5 and unitPrice
            // 30, Plus from 1 gives 2 and a Total of 60.
            if (sender.name == "Minus")
                n = System.Math.Max(min, n - 1);
            if (sender.name == "Plus")
                n = System.Math.Min(max, n + 1);
            countText.text = countLabel + n;
            total.text = (n * unitPrice).ToString();
        };
        // change is called once with the dialog object to fill Count and Total. count itself is
        // not clamped to min and max.
        change(go);
        MenuFactory.Label(go, "Minus", "-").gameObject.AddComponent<CButton>().ClickHandler += change;
        MenuFactory.Label(go, "Plus", "+").gameObject.AddComponent<CButton>().ClickHandler += change;
        MenuFactory.Button(go, "OK", L.MenuFactory_OK, delegate(GameObject dialog)
        {
            onOk(n);
        });
        MenuFactory.Button(go, "Cancel", L.MenuFactory_Cancel, onCancel);
    }
}
