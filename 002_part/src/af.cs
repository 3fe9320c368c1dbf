/// <summary>
/// 资源消息的内容：资源id，资源别名
/// </summary>
public class af<T1, T2>
{
    public af(T1 aId, T2 abAliasName)
    {
        this.aId = aId;
        this.abAliasName = abAliasName;
    }

    /// <summary>
    /// 资源id
    /// </summary>
    public T1 aId { get; }
    /// <summary>
    /// 资源别名
    /// </summary>
    public T2 abAliasName { get; }
}
