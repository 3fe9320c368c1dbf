/*
 * Holds one shared control whose children, such as stepping buttons, are visible only while a
 * model manager is registered, and forwards Next and Previous to that manager. Managers register
 * and clear themselves through SetCurrentChangeModelManager.
 */
using UnityEngine;

public class MyChangeModelControl : MonoBehaviour
{
    public static MyChangeModelControl Instance = null;

    public MyChangeModelManager ChangeModelManager;

    public GameObject[] AllChildren;

    void Awake()
    {
        Instance = this;
    }

    // Use this for initialization
    void Start()
    {
        AllChildren = this.gameObject.GetChildrens(false);

        this.SetGameObjectState(AllChildren, false);
    }

    // Update is called once per frame
    void Update()
    {
        // This is rechecked every frame, so clearing the manager hides the children on the next
        // frame.
        this.SetGameObjectState(AllChildren, ChangeModelManager != null);
    }

    public void Next()
    {
        if (ChangeModelManager != null)
        {
            ChangeModelManager.Next();
        }
    }
    public void Previous()
    {
        if (ChangeModelManager != null)
        {
            ChangeModelManager.Previous();
        }
    }

    public void SetCurrentChangeModelManager(MyChangeModelManager manager)
    {
        ChangeModelManager = manager;
    }
}
