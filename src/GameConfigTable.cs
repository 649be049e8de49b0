/*
 * Lazily loads one tab-separated table per subclass from Resources on first access to instance.
 * Rows keep text values and are searched linearly.
 */
using System.Collections.Generic;
using UnityEngine;

// 配置表: Resources/etc/config/<表名> 的制表符分隔文本, 首行是字段名
public class GameConfigTable<T> where T : GameConfigTable<T>, new()
{
    private static T table;
    private List<IRow> rows = new List<IRow>();

    public static T instance
    {
        get
        {
            if (table == null)
            {
                table = new T();
                // Example: GameConfig_lineage loads etc/config/lineage.
                table.Load("etc/config/" + typeof(T).Name.Replace("GameConfig_", ""));
            }
            return table;
        }
    }

    private void Load(string path)
    {
        TextAsset text = Resources.Load(path) as TextAsset;
        // A missing resource leaves an empty table that is not reloaded.
        if (text == null)
            return;
        string[] lines = text.text.Replace("\r", "").Split('\n');
        string[] names = lines[0].Split('\t');
        for (int i = 1; i < lines.Length; i++)
            if (lines[i].Length > 0)
                rows.Add(new GameConfigRow(names, lines[i].Split('\t')));
    }

    public IEnumerable<IRow> Values
    {
        get { return rows; }
    }

    public IRow FindByKey(string field, int value)
    {
        foreach (IRow row in rows)
            if (row.Query<string>(field) == value.ToString())
                return row;
        return null;
    }
}
