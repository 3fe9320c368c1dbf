/// <summary>
/// 录屏停止消息的内容：视频路径，视频id
/// </summary>
public class q<T1, T2>
{
    public q(T1 videoPath, T2 videoId)
    {
        this.videoPath = videoPath;
        this.videoId = videoId;
    }

    /// <summary>
    /// 本地视频路径
    /// </summary>
    public T1 videoPath { get; }
    /// <summary>
    /// 本地视频id
    /// </summary>
    public T2 videoId { get; }
}
