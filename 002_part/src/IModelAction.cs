/// <summary>
/// 模型动作标记接口
/// </summary>
public interface IModelAction
{
}
