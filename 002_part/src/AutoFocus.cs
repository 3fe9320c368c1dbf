/*
 * Sets the Vuforia camera's focus mode and falls back to normal focus when a requested mode is
 * refused. Start turns on continuous autofocus through SwitchAutofocus, and other classes can call
 * it through the static Instance, for example after the camera restarts. Two coroutines make the
 * same choice but first wait until the camera reports active. The continuous-auto coroutine drops
 * to the trigger-auto one on refusal, and trigger auto drops to normal. readCameraStatusCount is
 * set by SetFocusEnable, checked by the coroutines and reset to zero when one finishes.
 */
using UnityEngine;
using System.Collections;
using Vuforia;
using Random = UnityEngine.Random;

/// <summary>
/// 自动对焦功能
/// </summary>
public class AutoFocus : MonoBehaviour
{
	/// <summary>
	/// 静态实例，用于全局控制
	/// </summary>
	public static AutoFocus Instance;
	/// <summary>
	/// 当前对焦模式
	/// </summary>
	private Vuforia.CameraDevice.FocusMode mFocusMode;
	/// <summary>
	/// 是否使用TriggerAuto聚焦模式
	/// </summary>
	public bool TriggerFocus = true;
	/// <summary>
	/// 当前读取的次数,用于失败时重新读取
	/// </summary>
	private float readCameraStatusCount = 0f;
	/// <summary>
	/// 失败时重新读取相机状态的上限
	/// </summary>
	private float readCameraStatusInterval = 6f;

	private void Awake ()
	{
		// The last AutoFocus to wake becomes Instance.
		Instance = this;
	}

	void Start ()
	{
		SwitchAutofocus (true);
	}

	private void SetFocusEnable (bool enable)
	{
		if (!enable) {
			CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
		} else {
			// Setting the count to the limit (6 against 6) passes the <= check in either
			// coroutine, so the coroutine waits for the camera.
			readCameraStatusCount = readCameraStatusInterval;
			setFocusModel ();
		}
		
	}

	private void setFocusModel ()
	{
		if (TriggerFocus) {
			StartCoroutine (SetFocusModeToTriggerAuto ());
		} else {
			StartCoroutine (SetFocusModeToContinuousAuto ());
		}
	}

	/// <summary>
	/// 用于开关对焦模式切换
	/// </summary>
	/// <param name="ON">开启Enable存在两种相互切换的聚焦模式.</param>
	public void SwitchAutofocus (bool ON)
	{
		if (ON) {
			// SetFocusMode returns whether the device accepted the mode; on false, normal focus is
			// set instead.
			if (CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO)) {
				Debug.Log ("Successfully enabled continuous autofocus.");
			} else {
				Debug.Log ("Failed to enable continuous autofocus, switching to normal focus mode");
				CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
			}
		} else {
			Debug.Log ("Disabling continuous autofocus (enabling normal focus mode).");
			CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
		}
	}

	void Update ()
	{
	}

	public static bool IsMouseOverUI {
		get {
			Vector3 position = Input.mousePosition;
			// True when UICamera's raycast at the pointer hits something, and the hit object's
			// name is printed as a side effect.
			GameObject hoverObject = UICamera.Raycast (position) ? UICamera.lastHit.collider.gameObject : null;
			if (hoverObject != null) {
				print (hoverObject.name);
				return true;
			}
			return false;
		}
	}
	/// <summary>
	/// 设置为TriggerFocus模式
	/// </summary>
	/// <returns>The focus mode to trigger auto.</returns>
	IEnumerator SetFocusModeToTriggerAuto ()
	{
		// The check is made once, before the wait. Inside the loop the counter only grows by 0.01
		// per wait and does not end it, so the loop runs until the camera is active.
		if (readCameraStatusCount <= readCameraStatusInterval) {

			while (!CameraDevice.Instance.IsActive ()) {
				Debug.Log ("Camera is not ready");
				readCameraStatusCount += 0.01f;
				yield return new WaitForSeconds (0.01f);
			}
		}
		if (CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO)) {
			mFocusMode = CameraDevice.FocusMode.FOCUS_MODE_TRIGGERAUTO;
			Debug.Log ("Camera Focus mode is be set to TRIGGER_AUTO");
		} else {
			CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_NORMAL);
			Debug.Log ("Camera Focus mode is be set to FOCUS_MODE_NORMAL");
		}
		// Reset whether or not trigger auto was accepted.
		readCameraStatusCount = 0f;
	}
	/// <summary>
	/// 设置为ContinuousAuto连续聚焦模式
	/// </summary>
	/// <returns>The focus mode to continuous auto.</returns>
	IEnumerator SetFocusModeToContinuousAuto ()
	{
		if (readCameraStatusCount <= readCameraStatusInterval) {
			while (!CameraDevice.Instance.IsActive ()) {
				Debug.Log ("Camera is not ready");
				yield return new WaitForSeconds (0.01f);
			}
		}
		Debug.Log ("Camera is ready");
		if (CameraDevice.Instance.SetFocusMode (CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO)) {
			mFocusMode = CameraDevice.FocusMode.FOCUS_MODE_CONTINUOUSAUTO;
			Debug.Log ("Camera Focus mode is be set to CONTINUOUS_AUTO");	
		} else {
			// On refusal this coroutine hands over to the trigger-auto one and stops, leaving the
			// counter for that one to reset.
			StartCoroutine (SetFocusModeToTriggerAuto ());
			yield break;
		}

		readCameraStatusCount = 0f;
	
	}
}
