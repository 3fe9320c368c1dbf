/*
 * Tracks one current AudioSource for model audio. PlayAudio stops the previous current source
 * before starting the new one. The delayed variants wait in coroutines on this component, and
 * negative delays count as zero.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ModelAudioManager : MonoBehaviour
{
	public static ModelAudioManager Instance;

	private AudioSource currentAudioSource;

	void Awake()
	{
		Instance = this;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	public void PlayAudio(AudioSource audioSource)
	{
		if (currentAudioSource != null)
		{
			if (currentAudioSource.isPlaying)
				currentAudioSource.Stop();
		}
		// Passing the source that is already current and playing stops it above and starts it
		// again here, restarting it; passing null only stops the current one.
		currentAudioSource = audioSource;
		if (currentAudioSource != null)
		{
			if (currentAudioSource.isPlaying == false)
			{
				currentAudioSource.Play();
			}
		}
	}
	public void PlayAudioDelay(AudioSource audioSource, float delay)
	{
		StartCoroutine(delayPlayAudio(audioSource, delay));
	}

	IEnumerator delayPlayAudio(AudioSource audioSource, float delay)
	{
		if (delay < 0)
			delay = 0;
		// WaitForSeconds follows Time.timeScale, and the coroutine ends if this object is
		// deactivated before the delay is over.
		yield return new WaitForSeconds(delay);
		PlayAudio(audioSource);
	}

	IEnumerator delayStopAudio(AudioSource audioSource, float delay)
	{
		if (delay < 0)
			delay = 0;
		yield return new WaitForSeconds(delay);
		StopAudio(audioSource);
	}

	IEnumerator delayStopCurrentAudio(float delay)
	{
		if (delay < 0)
			delay = 0;
		yield return new WaitForSeconds(delay);
		StopCurrentAudio();
	}

	public void StopAudioDelay(AudioSource audioSource, float delay)
	{
		StartCoroutine(delayStopAudio(audioSource, delay));
	}

	/// <summary>
	/// Stops any given source without changing which one is current.
	/// </summary>
	public void StopAudio(AudioSource audioSource)
	{
		if (audioSource != null)
		{
			if (audioSource.isPlaying)
				audioSource.Stop();
		}
	}

	public void StopCurrentAudio()
	{
		if (currentAudioSource != null)
		{
			if (currentAudioSource.isPlaying)
				currentAudioSource.Stop();
		}
	}

	public void StopCurrentAudioDelay(float delay)
	{
		StartCoroutine(delayStopCurrentAudio(delay));
	}
}
