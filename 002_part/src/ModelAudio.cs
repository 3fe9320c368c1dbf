/*
 * Per-object audio settings that route playback through ModelAudioManager, so starting one source
 * stops the previously current one.
 */
using UnityEngine;

public class ModelAudio : MonoBehaviour
{
	public bool PlayOnClick;
	public bool PlayOnAwake = true;
	public bool StopOnDisable = true;
	public AudioSource AudioSource;

	// Use this for initialization
	void Start()
	{
		// Falls back to the AudioSource on the same object; Unity calls OnEnable before Start, so
		// the first enable can still pass null to the manager.
		if (AudioSource == null)
		{
			AudioSource = GetComponent<AudioSource>();
		}
	}

	// Update is called once per frame
	void Update()
	{
	}


	public void OnClick()
	{
		if (PlayOnClick && ModelAudioManager.Instance != null)
		{
			ModelAudioManager.Instance.PlayAudio(AudioSource);
		}
	}

	public void OnEnable()
	{
		if (PlayOnAwake && ModelAudioManager.Instance != null)
		{
			ModelAudioManager.Instance.PlayAudio(AudioSource);
		}
	}

	public void OnDisable()
	{
		if (StopOnDisable && ModelAudioManager.Instance != null)
			ModelAudioManager.Instance.StopAudio(AudioSource);
	}
}
