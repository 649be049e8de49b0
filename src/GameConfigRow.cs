/*
 * Stores one table row as text and converts on query, giving int for int and the text otherwise.
 */
using System.Collections.Generic;

// 配置表的一行: 字段名到文本
public class GameConfigRow : IRow
{
    private Dictionary<string, string> fields = new Dictionary<string, string>();

    public GameConfigRow(string[] names, string[] values)
    {
        for (int i = 0; i < names.Length; i++)
            fields[names[i]] = i < values.Length ? values[i] : string.Empty;
    }

    public T Query<T>(string field)
    {
        string v;
        if (!fields.TryGetValue(field, out v))
            v = string.Empty;
        if (typeof(T) == typeof(int))
            return (T)(object)(v.Length == 0 ? 0 : int.Parse(v));
        return (T)(object)v;
    }
}
