/*
 * Turns on the gyroscope at start and, each frame, compares the y of its user acceleration with
 * the previous frame's value. A jump above 1 raises the shared sensor event, and further events
 * are then held back for one second.
 */
using UnityEngine;

public class GryoScript : MonoBehaviour
{
    bool gyroBool;
    Vector3 lastAcceleration = Vector3.zero;
    float interval = 1;
    bool canSendEvent = true;
    float count = 0;

    // Use this for initialization
    void Start()
    {
        gyroBool = Input.gyro == null ? false : true;
        if (gyroBool)
        {
            print("find the gyro");
            Input.gyro.enabled = true;
        }
        else
        {
            print("No find the gyro");
        }
    }

    // Update is called once per frame
    void Update()
    {
        if (gyroBool)
        {
            // Example: y going from 0.2 to 1.5 gives a change of 1.3, which fires.
            // lastAcceleration is updated every frame, so only a change between consecutive frames
            // counts.
            if (Mathf.Abs(Input.gyro.userAcceleration.y - lastAcceleration.y) > 1f)
            {
                //Code for action on shake
                if (canSendEvent)
                {
                    SensorManager.SendSensorEvent();
                    canSendEvent = false;
                }
            }


            lastAcceleration = Input.gyro.userAcceleration;
            //计时
            if (!canSendEvent)
            {
                count += Time.deltaTime;
                if (count >= interval)
                {
                    count = 0;
                    canSendEvent = true;
                }
            }
        }
    }
    /// <summary>
    /// 测试物体切换事件
    /// </summary>
    [ContextMenu("切换")]
    void testSendEvent()
    {
        SensorManager.SendSensorEvent();
    }


}
