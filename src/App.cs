/*
 * Start runs NewBie.Init and then logs in with account, so account must be set right after
 * AddComponent, before the first frame. alart writes a message into a label under an object named
 * Alart, creating it on first use. log prints a debug line tagged with the file.
 */
using UnityEngine;

// 客户端的起点: 第一个场景上的物体, 用 account 登录
public class App : MonoBehaviour
{
    public class Alart
    {
        // 提示框: 新界面下的一行文字
        public void Show(string msg)
        {
            GameObject go = GameObject.Find("Alart");
            if (go == null)
                go = NGUITools.AddChild<UILabel>(new GameObject("Alart")).gameObject;
            go.GetComponentInChildren<UILabel>().text = msg;
        }
    }

    public class Log
    {
        public void Trace(string file, string msg)
        {
            Debug.Log("[" + file + "] " + msg);
        }
    }

    public static Alart alart = new Alart();
    public static Log log = new Log();

    public string account;

    void Start()
    {
        NewBie.Init();
        Communicate.Login(account);
    }
}
