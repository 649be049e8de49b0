/*
 * Splits a text resource into lines without carriage returns.
 */
using UnityEngine;

// 文本资源的读取
public static class FileUtil2
{
    // 各非空行
    public static string[] ReadResourceLines(string path)
    {
        TextAsset text = Resources.Load(path) as TextAsset;
        // Throws when the resource is missing or not text.
        return text.text.Replace("\r", "").Split(new char[] { '\n' }, System.StringSplitOptions.RemoveEmptyEntries);
    }
}
