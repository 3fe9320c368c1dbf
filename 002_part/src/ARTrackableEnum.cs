/// <summary>
/// UI与识别状态的关系：Normal不论识别与否，AR仅在识别到时，NO_AR仅在未识别到时
/// </summary>
public enum ARTrackableEnum
{
    Normal,
    AR,
    NO_AR
}
