/*
 * Model button that on click shows and hides configured objects, fires animator triggers and plays
 * audio. A click sets the AnimatorStartIndex trigger, then after AnimationDuration sets
 * AnimatorDumpToIndex unless that is "-1". After OnClickObjectsDisableDuration it hides
 * EnableObjectsOnClick again. Enable and disable, whether from Unity or from the button UI, toggle
 * their own object lists and forward to the ModelAudio.
 */
using UnityEngine;
using System.Collections;

public class ModelAnimateControlButton : ModelUIButton
{
	public Animator ModelAnimator;
	public string AnimatorStartIndex = "0";
	public string AnimatorDumpToIndex = "-1";

	public float AnimationDuration;
	public GameObject[] EnableObjectsOnClick;
	public GameObject[] EnableObjectsOnEnable;
	public GameObject[] DisableObjectsOnDisable;
	public GameObject[] DisableObjectsOnClick;
	public float OnClickObjectsDisableDuration = 0.6f;
	public ModelAudio PlayAudio;
	public GameObject[] OtherActionOnClick;
	// Use this for initialization
	void Start()
	{

	}

	// Update is called once per frame
	void Update()
	{

	}


	public override void onClickModel(params object[] objs)
	{
		// Cancels the pending hide and second trigger left by an earlier click, so rapid clicks
		// restart both timers.
		StopAllCoroutines();
		this.SetGameObjectState(EnableObjectsOnClick, true);
		this.SetGameObjectState(DisableObjectsOnClick, false);
		if (ModelAnimator != null)
		{
			// SetTrigger takes the string as a trigger name.
			ModelAnimator.SetTrigger(AnimatorStartIndex);
			StopCoroutine(dumpToEndTrigger());
			if (!AnimatorDumpToIndex.Equals("-1"))
			{
				StartCoroutine(dumpToEndTrigger());
			}
		}
		StartCoroutine(disableOnClickObjects());
		// With a ModelAudio, playback depends on its PlayOnClick flag; without one, whatever the
		// audio manager is playing is stopped.
		if (PlayAudio != null)
		{
			PlayAudio.OnClick();
		}
		else if (ModelAudioManager.Instance != null)
		{
			ModelAudioManager.Instance.StopCurrentAudio();
		}

		if (OtherActionOnClick != null && OtherActionOnClick.Length > 0)
		{
			for (int i = 0; i < OtherActionOnClick.Length; i++)
			{
				if (OtherActionOnClick[i] == null)
					continue;
				// Each extra object must carry an IModelButton component; null entries and objects
				// without one are skipped.
				var act = OtherActionOnClick[i].GetComponent<IModelButton>();
				if (act != null)
				{
					act.onClickModel();
				}
			}
		}

	}

	public override void onModelEnable()
	{
		this.SetGameObjectState(EnableObjectsOnEnable, true);
		if (PlayAudio != null)
		{
			PlayAudio.OnEnable();
		}
	}

	public override void onModelDisable()
	{
		this.SetGameObjectState(DisableObjectsOnDisable, false);
		if (PlayAudio != null)
		{
			PlayAudio.OnDisable();
		}
	}

	/// <summary>
	/// The Unity enable and disable hooks reuse the same handlers that ModelUIButtonPrefabs and
	/// ModelActionManager.Clear call, so they may run more than once for one show or hide.
	/// </summary>
	void OnEnable()
	{
		onModelEnable();
	}

	void OnDisable()
	{
		onModelDisable();
	}

	IEnumerator disableOnClickObjects()
	{
		yield return new WaitForSeconds(OnClickObjectsDisableDuration);
		this.SetGameObjectState(EnableObjectsOnClick, false);
	}

	IEnumerator dumpToEndTrigger()
	{
		yield return new WaitForSeconds(AnimationDuration);
		if (ModelAnimator != null)
		{
			ModelAnimator.SetTrigger(AnimatorDumpToIndex);
		}
	}
}
