/*
 * Drives the back button's visibility each frame and handles its click. With the front camera the
 * button is always shown, and a click switches to the back camera. With the back camera the button
 * shows only while a target is tracked and the menu registered through SetCurrentUIMenuHierarchy
 * is deeper than the main level; a click then returns that menu straight to the main level.
 */
using Vuforia;
using UnityEngine;
using ValnoLor;

public class MyBackButtonManager : MonoBehaviour
{
    public GameObject UIBackButton;

    public static MyBackButtonManager Instance;

    MyMenuHierarchyUIBase currentMenuHierarchy;

    // Use this for initialization
    void Awake()
    {
        Instance = this;

        // The button is hidden at start, and Update sets its state from the first frame on.
        this.SetGameObjectState(UIBackButton, false);
    }

    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        if (MELMEVIKCameraManager.CurrentCameraDirection == MELMEVIKCameraDirectionEnum.CAMERA_FRONT)
        {
            this.SetGameObjectState(UIBackButton, true);
        }
        else if (MELMEVIKTrackableManager.trackedEventList != null && MELMEVIKTrackableManager.trackedEventList.Count > 0)
        {
            //菜单逻辑控制

            if (currentMenuHierarchy != null)
            {
                // A level at or below MAINLEVEL_MENU means the main menu is showing, so there is
                // nothing to go back to.
                if (currentMenuHierarchy.CurrentChildrenMenuLevel <= MenuHierarchyEnum.MAINLEVEL_MENU)
                {
                    this.SetGameObjectState(UIBackButton, false);
                }
                else
                {
                    this.SetGameObjectState(UIBackButton, true);
                }
            }
            else
            {
                this.SetGameObjectState(UIBackButton, false);
            }
        }
        else
        {
            this.SetGameObjectState(UIBackButton, false);
        }
    }

    public void SetCurrentUIMenuHierarchy(MyMenuHierarchyUIBase menuHierarchy)
    {
        this.currentMenuHierarchy = menuHierarchy;
    }

    public void BackButtonClick()
    {
        if (MELMEVIKCameraManager.CurrentCameraDirection == MELMEVIKCameraDirectionEnum.CAMERA_FRONT)
        {
            MELMEVIKCameraManager.ChangerCameraDirection(Vuforia.CameraDevice.CameraDirection.CAMERA_BACK);
        }
        else if (currentMenuHierarchy != null)
        {
            // Any deeper level jumps directly to MAINLEVEL_MENU rather than one step up. Unlike
            // Update, the click does not check the tracked list.
            if (currentMenuHierarchy.CurrentChildrenMenuLevel > MenuHierarchyEnum.MAINLEVEL_MENU)
            {
                currentMenuHierarchy.CurrentChildrenMenuLevel = MenuHierarchyEnum.MAINLEVEL_MENU;
            }
        }
    }
}
