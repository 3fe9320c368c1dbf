using UnityEngine;

public class ARTrackTag : MonoBehaviour
{
    /// <summary>
    /// MIMETORManager picks children by this tag, so only CAM_FRONT or CAM_BACK takes part in
    /// camera-based visibility.
    /// </summary>
    public MELMEVIKTrackWithCAMDirectionTagEnum SelfTag;
    void Start()
    {
    }

    void Update()
    {
    }
}
