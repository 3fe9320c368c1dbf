/*
 * Keeps the on-screen buttons for the model that is currently shown. AddUIButton takes a list of
 * ModelUIButton components and instantiates ButtonPrefab once per entry under this transform,
 * setting each up through ModelUIButtonPrefabs. Clear tells each button its model is disabled and
 * destroys the created objects. Clear also runs whenever the tracked-list event reports zero
 * tracked targets.
 */
using UnityEngine;
using System.Collections.Generic;
using Vuforia;

public class ModelActionManager : MonoBehaviour
{
	public static ModelActionManager Instance;
	public GameObject ButtonPrefab;
	private List<ModelUIButton> modelButtons = new List<ModelUIButton>();
	private List<GameObject> buttonObjects = new List<GameObject>();

	void Awake()
	{
		Instance = this;
		MELMEVIKTrackableManager.trackedListEvent += MELMEVIKTrackableManager_trackedListEvent;
	}

	void Start()
	{
	}

	void Update()
	{
	}

	void OnDestroy()
	{
		MELMEVIKTrackableManager.trackedListEvent -= MELMEVIKTrackableManager_trackedListEvent;
	}

	void MELMEVIKTrackableManager_trackedListEvent(int listLength, List<DefaultTrackableEventHandler> trackedEventList)
	{
		if (listLength <= 0)
		{
			Clear();
		}
	}

	public void AddUIButton(List<ModelUIButton> buttons)
	{
		// Replaces the list without removing the old objects, so callers that want a fresh set
		// call Clear first, as ModelAnimateController does.
		modelButtons = buttons;
		showButtons();
	}

	public void Clear()
	{
		for (int i = 0; modelButtons != null && i < modelButtons.Count; i++)
		{
			try
			{
				// A failing onModelDisable is swallowed, so the remaining buttons are still
				// notified and the objects still destroyed.
				modelButtons[i].onModelDisable();
			}
			catch { }
		}

		destoryButtons();
		buttonObjects.Clear();
	}

	private void showButtons()
	{
		if (modelButtons == null || modelButtons.Count == 0 || ButtonPrefab == null)
			return;
		for (int i = 0; i < modelButtons.Count; i++)
		{
			createButton(modelButtons[i]);
		}
	}

	private void createButton(ModelUIButton button)
	{
		GameObject buttonObj = Instantiate(ButtonPrefab) as GameObject;
		if (buttonObj == null)
			return;
		// Recorded before the component check, so Clear destroys the object even when it lacks
		// ModelUIButtonPrefabs.
		buttonObjects.Add(buttonObj);
		buttonObj.transform.parent = this.transform;
		ModelUIButtonPrefabs uiButton = buttonObj.GetComponent<ModelUIButtonPrefabs>();
		if (uiButton == null)
			return;
		uiButton.SetUIButton(button);
	}

	private void destoryButtons()
	{
		for (int i = 0; i < buttonObjects.Count; i++)
		{
			try
			{
				Destroy(buttonObjects[i]);
			}
			catch { }
		}
	}
}
