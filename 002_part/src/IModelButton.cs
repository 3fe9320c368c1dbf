/// <summary>
/// 模型按钮点击时附带触发的动作（ModelAnimateControlButton.OtherActionOnClick）
/// </summary>
public interface IModelButton
{
    /// <summary>
    /// 当用户点击模型按钮时触发
    /// </summary>
    void onClickModel(params object[] objs);
}
