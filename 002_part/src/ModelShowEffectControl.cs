/*
 * Reveals a sequence of objects one after another each time this component is enabled. Awake sets
 * all of them false through SetGameObjectState and pads the per-object delay array with the
 * default. OnEnable starts the reveal coroutine, and OnDisable sets every object false again.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ModelShowEffectControl : MonoBehaviour {

    public GameObject[] GameObjectArray;
    public float[] mTransitionDurationArray;
    public float mTransitionDrationDefault = 2.0f;//下一个gameObject过度时间
    public bool AllShow = true;

    void Awake()
    {
        OnDisable();
        if (GameObjectArray != null)
        {
            // A missing or short delay array is filled with mTransitionDrationDefault up to the
            // object count. With a default of 2, delays [2, 3] for four objects become [2, 3, 2,
            // 2].
            if (mTransitionDurationArray == null)
            {
                mTransitionDurationArray = new float[GameObjectArray.Length];
                for (int i = 0; i < GameObjectArray.Length; i++)
                {
                    mTransitionDurationArray[i] = mTransitionDrationDefault;
                }
            }
            if (mTransitionDurationArray.Length < GameObjectArray.Length)
            {
                List<float> list = new List<float>();
                for (int i = 0; i < mTransitionDurationArray.Length; i++)
                {
                    list.Add(mTransitionDurationArray[i]);
                }
                for (int i = list.Count; i < GameObjectArray.Length; i++)
                {
                    list.Add(mTransitionDrationDefault);
                }
                mTransitionDurationArray = null;
                mTransitionDurationArray = list.ToArray();
            }
        }
    }

	// Use this for initialization  
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

    void OnEnable()
    {
       
        StartCoroutine(showPreview());
    }

    IEnumerator showPreview()
    {
        this.SetGameObjectState(GameObjectArray[0],true);
        // Entry 0 of the delay array is never waited on: object 0 appears at once and object i
        // after delay i. With [2, 3, 2], object 1 shows after 3 s and object 2 after 2 s more.
        // Unless AllShow is set, each new object replaces the previous one.
        for (int i = 1; i < GameObjectArray.Length; i++)
        {
            yield return new WaitForSeconds(mTransitionDurationArray[i]);
            if (!AllShow)
            {
                this.SetGameObjectState(GameObjectArray[i-1],false);
            }
            this.SetGameObjectState(GameObjectArray[i], true);
        }
    }

    void OnDisable()
    {
        this.SetGameObjectState(GameObjectArray,false);
    }
}
