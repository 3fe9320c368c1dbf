using UnityEngine;

public class GryoInfoTest : MonoBehaviour
{
    // Use this for initialization
    public UILabel Label;
    void Start()
    {
        // Removed again in OnDestroy, so a destroyed object is no longer called.
        SensorManager.sensorEvent += SensorManager_sensorEvent;
    }

    void OnDestroy()
    {
        SensorManager.sensorEvent -= SensorManager_sensorEvent;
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
