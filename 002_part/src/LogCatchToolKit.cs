/*
 * Watches Unity's log. When an error whose text contains ConditionMessage is logged, it reports an
 * asset bundle load error to the native side and starts the Vuforia object tracker if it is
 * stopped.
 */
using UnityEngine;
using Vuforia;

public class LogCatchToolKit : MonoBehaviour
{
    public string ConditionMessage = string.Empty;
    void Start()
    {

    }
    void Update()
    {

    }
    void Application_logMessageReceived(string condition, string stackTrace, LogType type)
    {
        if (type == LogType.Error && condition.Contains(ConditionMessage))
        {
            // Without a NativeInteraction instance nothing happens, including the tracker restart.
            if (NativeInteraction.Instance != null)
            {
                NativeInteraction.Instance.InteractionUniformMethodInterface(new UnityActionSerialzer(){
                    actionNameIndex=(int)UnityActionEnum.UnityAction_LoadAssetBundle,
				    actionNameString = UnityActionEnum.UnityAction_LoadAssetBundle.ToString(),
				    status=(int)Get_ARTSTATUS_STATUS.ERROR,
				    message="LogCatcher send message--unity load ab error:"});
                ObjectTracker tracker = TrackerManager.Instance.GetTracker<ObjectTracker>();
                if (!tracker.IsActive)
                {
                    tracker.Start();
                }
            }
        }
    }
    private void OnEnable()
    {
        // Subscribing here and removing in OnDisable keeps the static log event from calling a
        // disabled or destroyed component.
        Application.logMessageReceived += Application_logMessageReceived;
    }
    private void OnDisable()
    {
        Application.logMessageReceived -= Application_logMessageReceived;
    }
}
