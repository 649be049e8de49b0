// 配置表的一行
public interface IRow
{
    /// <summary>
    /// Implementations here return int for int and the text otherwise.
    /// </summary>
    T Query<T>(string field);
}
