/*
 * A static event passes sensor events to every subscribed handler. For the gyro kind it also
 * vibrates the device, even when there are no subscribers.
 */
using UnityEngine;

public class SensorManager
{
    public static event SensorEventHandler sensorEvent;
    public delegate void SensorEventHandler(SensorEnum sensorEnum);

    /// <summary>
    /// 分发事件
    /// </summary>
    /// <param name="sensorEnum"></param>
    public static void SendSensorEvent(SensorEnum sensorEnum = SensorEnum.Gryo)
    {
        if (sensorEvent != null)
        {
            sensorEvent(sensorEnum);
        }
        if (sensorEnum == SensorEnum.Gryo)
        {
            Handheld.Vibrate();
        }
    }

}
