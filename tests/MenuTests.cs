/*
 * Tests for the menu hierarchy. Buttons register with a parent menu by level, a click sets the
 * parent's current child level, and each button shows exactly one of its three state objects. Each
 * test builds its objects while inactive and adds the components, then activates them and steps
 * the engine loop so the startup hooks run with the whole hierarchy in place. LoadTarget supplies
 * a loaded target, which Target and See use to parent content under it and mark it tracked. The
 * UI-group test shows which tagged groups are active as the camera direction and the tracking
 * change.
 */
using System.Linq;
using UnityEngine;
using ValnoLor;
using Xunit;

/// <summary>Menu levels and buttons, the back button's submenu, the UI groups by camera direction and tracking.</summary>
public class MenuTests : SceneTest
{
    /// <summary>
    /// Writes a data set holding the named target and passes it to the native load callback. It
    /// then runs the loop for half a second, so the later Target(name) and See(name, ...) calls in
    /// a test find the target.
    /// </summary>
    static void LoadTarget(string name)
    {
        WriteDataSet("ds", name);
        Call("UnityCallBackLoadDSToScene", DataSetJson(1, "ds", (name, "md5")));
        EngineLoop.Run(0.5f);
    }

    static GameObject Child(GameObject parent, string name)
    {
        GameObject gobj = new GameObject(name);
        gobj.transform.parent = parent.transform;
        return gobj;
    }

    /// <summary>A button of the given level under the parent menu, with its three state objects.</summary>
    static MyButtonUI Button(GameObject parent, MenuHierarchyBase menu, MenuHierarchyEnum level, bool disabled = false)
    {
        // The button object goes under the parent before its component is added, so it is a child
        // of the menu object when the menu starts up.
        GameObject gobj = Child(parent, level.ToString());
        MyButtonUI button = gobj.AddComponent<MyButtonUI>();
        button.Parent = menu;
        button.SelfMenuLevel = level;
        button.DisableFlag = disabled;
        // The state objects are named N, H and D so that States can spell out which one is active.
        button.Normal = Child(gobj, "N");
        button.HighLight = Child(gobj, "H");
        button.Disable = Child(gobj, "D");
        return button;
    }

    /// <summary>
    /// For each button, joins the names of its active state objects; buttons are separated by
    /// commas. For example, with b1 highlighted, b2 normal and b3 disabled the result is "H,N,D". A
    /// button with two active states would give a two-letter entry, and one with none would give an
    /// empty entry.
    /// </summary>
    static string States(params MyButtonUI[] buttons)
    {
        return string.Join(",", buttons.Select(b => string.Concat(new[] { b.Normal, b.HighLight, b.Disable }.Where(g => g.activeSelf).Select(g => g.name))));
    }

    [Fact]
    public void ButtonClick_ShowsItsLevel_SiblingsBackToNormal_DisabledStays()
    {
        GameObject gobj = new GameObject("menu");
        // The menu stays inactive until all three buttons exist, so they are all present when its
        // startup runs.
        gobj.SetActive(false);
        MyMenuHierarchyUIBase menu = gobj.AddComponent<MyMenuHierarchyUIBase>();
        MyButtonUI b1 = Button(gobj, menu, MenuHierarchyEnum.M1), b2 = Button(gobj, menu, MenuHierarchyEnum.M2);
        MyButtonUI b3 = Button(gobj, menu, MenuHierarchyEnum.M3, true);
        gobj.SetActive(true);
        // One step runs the first-frame hooks, which put the menu at Main and the first button at
        // H.
        EngineLoop.Step();
        Assert.Equal(MenuHierarchyEnum.Main, menu.SelfMenuLevel);
        Assert.Equal("H,N,D", States(b1, b2, b3));

        // The click is sent by name, as the UI would send it. b2's level becomes the menu's
        // current child level, and b1 falls back to N.
        b2.SendMessage("OnClick");
        Assert.Equal(MenuHierarchyEnum.M2, menu.CurrentChildrenMenuLevel);
        Assert.Equal("N,H,D", States(b1, b2, b3));
        // The disabled button's click changes neither the level nor any state.
        b3.SendMessage("OnClick");
        Assert.Equal(MenuHierarchyEnum.M2, menu.CurrentChildrenMenuLevel);
        Assert.Equal("N,H,D", States(b1, b2, b3));

        // A destroyed item no longer follows its parent's level.
        Object.DestroyImmediate(b1);
        menu.CurrentChildrenMenuLevel = MenuHierarchyEnum.M1;
        // b1's objects keep N because its component is gone. b2 drops to N because M1 is not its
        // level.
        Assert.Equal("N,N,D", States(b1, b2, b3));
    }

    [Fact]
    public void BackButton_ShownInATrackedSubmenu_ClickGoesBackToMainLevel()
    {
        LoadTarget("t1");
        GameObject root = new GameObject("content");
        // The root stays inactive so the menu, the button and its track tag are all set before any
        // startup code runs.
        root.SetActive(false);
        // The test relies on adding MIMETORManager also placing a TrackMenuHierarchy on the same
        // object, since GetComponent reads it back.
        TrackMenuHierarchy menu = root.AddComponent<MIMETORManager>().GetComponent<TrackMenuHierarchy>();
        MyButtonUI sub = Button(root, menu, MenuHierarchyEnum.M2);
        sub.gameObject.AddComponent<ARTrackTag>().SelfTag = MELMEVIKTrackWithCAMDirectionTagEnum.CAM_BACK;
        // Parenting the content under target t1 is what lets tracking t1 affect the back button.
        root.transform.parent = Target("t1").transform;
        root.SetActive(true);
        EngineLoop.Step();
        GameObject backButton = MyBackButtonManager.Instance.UIBackButton;

        // In the submenu but not tracked: no back button.
        menu.CurrentChildrenMenuLevel = MenuHierarchyEnum.M2;
        EngineLoop.Step();
        Assert.False(backButton.activeSelf);
        // Going back to M1 before tracking starts means the later click is what enters the
        // submenu.
        menu.CurrentChildrenMenuLevel = MenuHierarchyEnum.M1;

        See("t1", true);
        // Tracked but still at M1, the back button stays hidden. It needs both the submenu level
        // and the tracking.
        Assert.False(backButton.activeSelf);
        sub.SendMessage("OnClick");
        EngineLoop.Step();
        Assert.True(backButton.activeSelf);
        Assert.Equal("H", States(sub));

        // The back click returns the menu to M1, which resets the submenu button to N and hides
        // the back button again.
        MyBackButtonManager.Instance.BackButtonClick();
        EngineLoop.Step();
        Assert.Equal(MenuHierarchyEnum.M1, menu.CurrentChildrenMenuLevel);
        Assert.Equal("N", States(sub));
        Assert.False(backButton.activeSelf);
    }

    [Fact]
    public void UIGroups_FollowCameraDirectionAndTracking()
    {
        LoadTarget("t1");
        GameObject ui = new GameObject("ui");
        var control = ui.AddComponent<ControlUIWithCameraDirection>();
        // Each group is a child named "<camera> <tracking>", so shown() lists the active groups by
        // these names.
        GameObject tagged(MELMEVIKCameraDirectionEnum cam, ARTrackableEnum ar)
        {
            UIShowTag tag = Child(ui, cam + " " + ar).AddComponent<UIShowTag>();
            tag.CameraTag = cam;
            tag.ARTag = ar;
            return tag.gameObject;
        }
        // The query yields six groups in a fixed order: front Normal, front AR, front NO_AR, then
        // the same three for the back camera. shown() lists them in this order.
        GameObject[] groups = (from cam in new[] { MELMEVIKCameraDirectionEnum.CAMERA_FRONT, MELMEVIKCameraDirectionEnum.CAMERA_BACK }
                               from ar in new[] { ARTrackableEnum.Normal, ARTrackableEnum.AR, ARTrackableEnum.NO_AR }
                               select tagged(cam, ar)).ToArray();
        EngineLoop.Step();
        string shown() => string.Join(",", groups.Where(g => g.activeSelf).Select(g => g.name));
        // The camera starts at the back and nothing is tracked, so only the back Normal and NO_AR
        // groups are active.
        Assert.Equal("CAMERA_BACK Normal,CAMERA_BACK NO_AR", shown());

        See("t1", true);
        Assert.Equal("CAMERA_BACK Normal,CAMERA_BACK AR", shown());
        // Each call toggles the camera direction; the argument is empty. The AR/NO_AR choice keeps
        // following the tracking separately.
        Call("UnityCallBackChangeCAMDirection", "");
        Assert.Equal("CAMERA_FRONT Normal,CAMERA_FRONT AR", shown());
        See("t1", false);
        Assert.Equal("CAMERA_FRONT Normal,CAMERA_FRONT NO_AR", shown());
        Call("UnityCallBackChangeCAMDirection", "");
        Assert.Equal("CAMERA_BACK Normal,CAMERA_BACK NO_AR", shown());

        // Once destroyed, it no longer switches the groups.
        Object.DestroyImmediate(control);
        Call("UnityCallBackChangeCAMDirection", "");
        Assert.Equal("CAMERA_BACK Normal,CAMERA_BACK NO_AR", shown());
    }
}
