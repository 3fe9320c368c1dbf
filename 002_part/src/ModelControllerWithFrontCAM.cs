/*
 * Shows one child of a board object at a time and moves to the next child, in order and wrapping
 * round, on each gyro sensor event or menu use. At start every child is hidden, the sensor handler
 * is added if the switch is on, and the first child is shown. The handler is removed in OnDestroy.
 */
using UnityEngine;

public class ModelControllerWithFrontCAM : MonoBehaviour
{

    public GameObject FrontChangeObjectBoard;
    GameObject[] allChildren;
    int index = 0;
    bool changingChild;
    int lastRandomIndex;
    /// <summary>
    /// 是否打开重力传感器开关
    /// </summary>
    public bool Start_GryoSensro = true;

    // Use this for initialization
    void Start()
    {
        allChildren = UnityGameObjectControl.GetChildrens(FrontChangeObjectBoard);
        UnityGameObjectControl.SetGameObjectState(this, allChildren, false);

        if (Start_GryoSensro)
        {
            SensorManager.sensorEvent += SensorManager_sensorEvent;
        }
        controlChild();
    }

    void SensorManager_sensorEvent(SensorEnum sensorEnum)
    {
        // changingChild drops repeat events until controlChild finishes, which happens in the same
        // call.
        if (sensorEnum == SensorEnum.Gryo && !changingChild)
        {
            changingChild = true;
            controlChild();
        }
    }

    void OnEnable()
    {

    }

    void OnDestroy()
    {
        SensorManager.sensorEvent -= SensorManager_sensorEvent;
    }
    // Update is called once per frame
    void Update()
    {
    }

    [ContextMenu("换顺序")]
    void controlChild()
    {
        UnityGameObjectControl.SetGameObjectState(this, allChildren, false);
        UnityGameObjectControl.SetGameObjectState(this, getFrontGameObjectOrderByASC(), true);
        changingChild = false;
    }




    GameObject getFrontGameObjectByRandom()
    {
        if (allChildren.Length <= 0)
        {
            return null;
        }

        // With more than one child, the draw repeats until it differs from the last pick, so no
        // child comes twice in a row. lastRandomIndex starts at 0, so the first such pick is never
        // the first child.
        int randomIndex = UnityEngine.Random.Range(0, allChildren.Length);
        if (allChildren.Length > 1)
        {
            while (randomIndex == lastRandomIndex)
            {
                randomIndex = UnityEngine.Random.Range(0, allChildren.Length);
            }
        }
        lastRandomIndex = randomIndex;
        return allChildren[lastRandomIndex].gameObject;
    }

    GameObject getFrontGameObjectOrderByASC()
    {
        if (allChildren == null || allChildren.Length < 1)
        {
            return null;
        }
        // index points at the child to show next. With three children, the calls return children
        // 0, 1, 2, 0, and so on.
        GameObject go = allChildren[index];
        index++;
        if (index >= allChildren.Length)
        {
            index = 0;
        }
        return go;
    }


}
