using UnityEngine;

public class GryoInfoTest : MonoBehaviour
{
    // Use this for initialization
    public UILabel Label;
    void Start()
    {
        // Handler is never removed, so it keeps firing after this object is destroyed.
        SensorManager.sensorEvent += SensorManager_sensorEvent;
    }

    void SensorManager_sensorEvent(SensorEnum sensorEnum)
    {
        showInfoInLabel(Time.time + "|传感器被摇动");
    }

    // Update is called once per frame
    void Update()
    {

    }
    void showInfoInLabel(string msg)
    {
        if (Label != null)
        {
            // Appends with a newline, so the label grows without limit until it is cleared.
            Label.text += "\n" + msg;
        }
    }
}
