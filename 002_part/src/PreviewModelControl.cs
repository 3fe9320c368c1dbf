/*
 * Shows only the children whose PreviewModelTag names the target that ARManager reports in
 * SelfTrackableFlagString, and sets every other child false.
 */
using UnityEngine;

public class PreviewModelControl : MonoBehaviour {

    public MIMETORManager ARManager;

    private GameObject[] allChirlden;

    void Awake()
    {
        if (allChirlden == null)
        {
            // The child array from GetAllChildren(false) is built once and reused. Each handler
            // builds it if it is still null, because any of them may run first.
            allChirlden = this.GetAllChildren(false);
        }
        OnDisable();
    }

	// Use this for initialization
	void Start () {
        // Startup runs Awake (all children false), then OnEnable, then this second pass of the
        // same selection.
        OnEnable();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
        if (allChirlden == null)
        {
            allChirlden = this.GetAllChildren(false);
        }
        if (ARManager==null)
        {
            // Without an ARManager, the children keep whatever state they already have, which
            // after Awake is false.
            return;
        }
        if (allChirlden != null)
        {
            for (int i = 0; i < allChirlden.Length; i++)
            {
                PreviewModelTag tag = allChirlden[i].GetComponent<PreviewModelTag>();
                if (tag != null && ARManager.SelfTrackableFlagString.Equals(tag.TrackTargetName))
                {
                    this.SetGameObjectState(allChirlden[i], true);
                }
                else
                {
                    this.SetGameObjectState(allChirlden[i], false);
                }
            }
        }
    }

    void OnDisable()
    {
        if (allChirlden==null)
        {
            allChirlden = this.GetAllChildren(false);
        }
        this.SetGameObjectState(allChirlden, false);
    }

}
