/*
 * Builds simple dialogs as GameObjects that hold labels and click buttons. Open keeps the newest
 * dialog in the static field and destroys the previous one at once. Each Button closes its dialog
 * before running its callback. ShowMenu reads the current menu from ME.dbase, shows the text
 * before the first ITEM tag (typing it out when a speed is set), and turns each ITEM into a
 * button.
 */
using UnityEngine;

// 对话框: 标题、正文与按钮; dialog 在关闭前不为 null
public static class MenuFactory
{
    public delegate void DialogCallback(GameObject dialog);
    public delegate void IntCallback(int value);

    public static GameObject dialog;

    internal static GameObject Open(string name, string title, string text)
    {
        // Destroyed immediately rather than at frame end, so the old dialog is gone before the new
        // one is built.
        if (dialog != null)
            Object.DestroyImmediate(dialog);
        dialog = new GameObject(name);
        Label(dialog, "Title", title);
        Label(dialog, "Text", text);
        return dialog;
    }

    internal static UILabel Label(GameObject parent, string name, string text)
    {
        UILabel label = NGUITools.AddChild<UILabel>(parent);
        label.name = name;
        label.text = text;
        return label;
    }

    // 按钮: 点击先关闭对话框, 再回调
    internal static void Button(GameObject parent, string name, string text, DialogCallback callback)
    {
        GameObject btn = Label(parent, name, text).gameObject;
        btn.AddComponent<CButton>().ClickHandler += delegate(GameObject sender)
        {
            Close(parent);
            if (callback != null)
                callback(parent);
        };
    }

    private static void Close(GameObject go)
    {
        Object.Destroy(go);
        // The field is cleared only when go is the current dialog, so closing another object
        // leaves the current one recorded.
        if (dialog == go)
            dialog = null;
    }

    public static void ShowBoolDialog(string title, string text, DialogCallback onOk, DialogCallback onCancel = null)
    {
        GameObject go = Open("BoolDialog", title, text);
        Button(go, "OK", L.MenuFactory_OK, onOk);
        Button(go, "Cancel", L.MenuFactory_Cancel, onCancel);
    }

    // 输入数量: Minus 与 Plus 改变 Input 中的数
    public static void ShowBoolInputIntDialog(string title, IntCallback onOk, DialogCallback onCancel)
    {
        GameObject go = Open("InputIntDialog", title, string.Empty);
        UILabel input = Label(go, "Input", "1");
        Label(go, "Minus", "-").gameObject.AddComponent<CButton>().ClickHandler += delegate(GameObject sender)
        {
            // Minus stops at 1, so pressing it at 1 leaves 1. Plus has no upper limit here.
            input.text = System.Math.Max(1, int.Parse(input.text) - 1).ToString();
        };
        Label(go, "Plus", "+").gameObject.AddComponent<CButton>().ClickHandler += delegate(GameObject sender)
        {
            input.text = (int.Parse(input.text) + 1).ToString();
        };
        Button(go, "OK", L.MenuFactory_OK, delegate(GameObject d)
        {
            // Button has already called Destroy, but Destroy only takes effect at the end of the
            // frame, so input.text can still be read here.
            onOk(int.Parse(input.text));
        });
        Button(go, "Cancel", L.MenuFactory_Cancel, onCancel);
    }

    public static void ShowRechargeDialog()
    {
        GameObject go = Open("RechargeDialog", L.MenuFactory_Recharge, string.Empty);
        Button(go, "Cancel", L.MenuFactory_Cancel, null);
    }

    // 菜单对话: ME.dbase 的 current_menu; 说话者的名字、头像 (icon 或 target_address)、正文,
    // 正文中每个 <ITEM type="...">文字</ITEM> 成为按钮 Item<i>; 有 sound 时播放配音, 有 speed 时正文每 speed 毫秒打出一个字
    public static void ShowMenu()
    {
        Logic.LPC.LPCMapping menu = Logic.ME.dbase.Query("current_menu").AsMapping;
        Logic.LPC.LPCMapping data = menu["data"].AsMapping;
        string content = menu["content"].AsString;
        int at = content.IndexOf("<ITEM");
        // For "Hi\n<ITEM type=\"a\">Go</ITEM>", the body is "Hi" with trailing newlines removed,
        // and a single button Item0 reads "Go". Without any ITEM tag, the whole content is shown.
        string text = (at < 0 ? content : content.Substring(0, at)).TrimEnd('\n');
        // When speed is set, the Text label starts empty and Type fills it one character per wait
        // of speed.
        GameObject go = Open("Menu", data["name"].AsString, menu["speed"] == null ? text : string.Empty);
        if (menu["speed"] != null)
            Coroutine.DispatchService(Type(go.transform.Find("Text").GetComponent<UILabel>(), text, menu["speed"].AsFloat), go);
        Label(go, "Icon", data["icon"] != null ? data["icon"].ToString() : data["target_address"].AsString);
        int i = 0;
        // The lazy group makes each ITEM pair match separately. The buttons get no callback, so
        // clicking one only closes the menu.
        foreach (System.Text.RegularExpressions.Match m in System.Text.RegularExpressions.Regex.Matches(content, "<ITEM[^>]*>(.*?)</ITEM>"))
            Button(go, "Item" + i++, m.Groups[1].Value, null);
        if (menu["sound"] != null)
            SoundPlay.Play(menu["sound"].AsString, false, false);
    }

    private static System.Collections.IEnumerator Type(UILabel label, string text, float speed)
    {
        foreach (char c in text)
        {
            label.text += c;
            yield return new WaitForMSeconds(speed);
        }
    }
}
