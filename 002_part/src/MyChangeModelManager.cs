/*
 * Shows one child of ControlGameObjectRoot at a time for a single tracked target and lets the
 * shared MyChangeModelControl step through them. Start gathers the children, resolves the target
 * name and subscribes to the tracked-list event; OnDestroy unsubscribes. When the event reports
 * this target as the latest tracked one, the manager registers itself with the control and shows
 * the child at index. When another target or none is tracked, it unregisters itself.
 */
using UnityEngine;
using System.Linq;
using System.Collections.Generic;

public class MyChangeModelManager : MonoBehaviour
{
    public GameObject ControlGameObjectRoot;


    public GameObject[] AllChirldren;

    /// <summary>
    /// -1 means no child has been shown yet. The first tracking event moves it to 0, and later
    /// events reshow whatever Next or Previous left selected.
    /// </summary>
    int index = -1;

    public string SelfTrackableFlagString = string.Empty;

    void Awake()
    {

    }
    // Use this for initialization
    void Start()
    {

        if (ControlGameObjectRoot != null)
        {
            AllChirldren = ControlGameObjectRoot.GetChildrens(false);
        }

        // A name set in the Inspector is kept; only an empty one is replaced by the parent's
        // trackable name.
        if(string.IsNullOrEmpty(SelfTrackableFlagString))
        {
            Transform parent = this.transform.parent;
            if(parent!=null)
            {
                Vuforia.TrackableBehaviour BHTracker = parent.gameObject.GetComponent<Vuforia.TrackableBehaviour>();
                if (BHTracker != null)
                {
                    SelfTrackableFlagString = BHTracker.TrackableName;
                }
            }
        }

       
        MELMEVIKTrackableManager.trackedListEvent += MELMEVIKTrackableManager_trackedListEvent;
    }

    void OnDestroy()
    {
        MELMEVIKTrackableManager.trackedListEvent -= MELMEVIKTrackableManager_trackedListEvent;
    }

    void MELMEVIKTrackableManager_trackedListEvent(int listLength, List<Vuforia.DefaultTrackableEventHandler> trackedEventList)
    {
        // Only the most recently tracked target, the last in the list, counts. An empty list or
        // another target clears the shared control if it holds this manager.
        if (listLength > 0 && trackedEventList.Last().TrackableName == SelfTrackableFlagString)
        {
            // The manager registers only when there are at least two children, so a single model
            // never brings up the stepping controls.
            if (MyChangeModelControl.Instance != null && AllChirldren != null && AllChirldren.Length > 1)
            {
                MyChangeModelControl.Instance.SetCurrentChangeModelManager(this);
            }

            if (index < 0)
            {
                index = 0;
            }
            changeChildStatus(getFrontGameObjectOrderByASC(index));
        }
        else
        {
            if (MyChangeModelControl.Instance != null && MyChangeModelControl.Instance.ChangeModelManager == this)
            {
                MyChangeModelControl.Instance.SetCurrentChangeModelManager(null);
            }
        }
    }

    // Update is called once per frame
    void Update()
    {

    }

    GameObject getFrontGameObjectOrderByASC()
    {
        if (AllChirldren == null || AllChirldren.Length < 1)
        {
            return null;
        }
        GameObject result = AllChirldren[index];

        index ++;

        if (index >= AllChirldren.Length)
        {
            index = 0;
        }

        return result;
    }

    /// <summary>
    /// Returns null for an index outside the array, and changeChildStatus then only hides
    /// everything.
    /// </summary>
    GameObject getFrontGameObjectOrderByASC(int indexValue)
    {
        if (AllChirldren == null || AllChirldren.Length < 0)
        {
            return null;
        }

        if (indexValue >=0 && indexValue <= AllChirldren.Length-1)
        {
            return AllChirldren[indexValue];
        }
        return null;
    }

    void changeChildStatus()
    {
        this.SetGameObjectState(AllChirldren, false);
        this.SetGameObjectState(getFrontGameObjectOrderByASC(), true);
    }
    void changeChildStatus(GameObject gameObj)
    {
        this.SetGameObjectState(AllChirldren, false);
        this.SetGameObjectState(gameObj, true);
    }
    public void Next()
    {
        // Wraps forward: with three children, index 2 becomes 3 and then 0.
        index++;
        Debug.LogError(index);
        if (index > AllChirldren.Length - 1)
        {
            index = 0;
        }
        changeChildStatus(getFrontGameObjectOrderByASC(index));
        
    }
    public void Previous()
    {
        // Wraps backward: index 0 becomes -1 and then Length-1, which is 2 for three children.
        index--;

        if (index <0)
        {
            index = AllChirldren .Length-1;
        }

        changeChildStatus(getFrontGameObjectOrderByASC(index));
    }
}
