/*
 * Drives a menu button's look through three visual states, each made of one object plus a list of
 * companion objects. Everything starts hidden; hideChildren switches to the normal set and
 * showChildren to the highlighted set. When DisableFlag is set, start shows the disabled set, and
 * clicks and hide/show calls are ignored so that look stays.
 */
using UnityEngine;
using ValnoLor;

public class MyButtonUI : MyMenuHierarchyUIBase
{
    public GameObject Normal;
    public GameObject HighLight;
    public GameObject Disable;
    public GameObject[] ShowWithNormalObjects;
    public GameObject[] ShowWithHighLightObjects;
    public GameObject[] ShowWithDisableObjects;
    public bool DisableFlag = false;

    /// <summary>
    /// Clears every state object, so each state switch starts with nothing visible.
    /// </summary>
    void hideAll()
    {
        this.SetGameObjectState(Normal, false);

        this.SetGameObjectState(HighLight, false);

        this.SetGameObjectState(Disable, false);

        this.SetGameObjectState(ShowWithDisableObjects, false);

        this.SetGameObjectState(ShowWithHighLightObjects, false);

        this.SetGameObjectState(ShowWithNormalObjects, false);
    }

    protected override void awake()
    {
        base.awake();

        hideAll();
    }

    protected override void start()
    {
        base.start();
        if (DisableFlag)
        {
            this.SetGameObjectState(Disable, true);

            this.SetGameObjectState(ShowWithDisableObjects, true);
        }
    }
    protected override void onclick()
    {
        if (DisableFlag)
        {
            return;
        }
        base.onclick();
    }

    protected override void hideChildren()
    {
        if (DisableFlag)
        {
            return;
        }

        base.hideChildren();

        // Each switch clears all state objects before turning one set on, so only that set is
        // visible afterwards.
        hideAll();

        this.SetGameObjectState(Normal, true);

        this.SetGameObjectState(ShowWithNormalObjects, true);


    }

    protected override void showChildren()
    {
        if (DisableFlag)
        {
            return;
        }
        base.showChildren();

        hideAll();

        this.SetGameObjectState(HighLight, true);

        this.SetGameObjectState(ShowWithHighLightObjects, true);
    }
}
