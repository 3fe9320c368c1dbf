/*
 * Builds the button set for a model each time it is enabled. It can collect ModelUIButton
 * components from its children, then waits ShowButtonDelay seconds, replaces the
 * ModelActionManager buttons and clicks DefualtChoseButton.
 */
using UnityEngine;
using System.Collections.Generic;

public class ModelAnimateController : MonoBehaviour
{
	public List<ModelUIButton> ModelButtonList;
	public float ShowButtonDelay;
	public ModelUIButton DefualtChoseButton;
	public bool AutoGetButtons = true;


	void showButtons()
	{
		if (AutoGetButtons)
			getButtons();
		// Runs each time the object is enabled, the first time included, because OnEnable calls it.
		StartCoroutine(delayAddButtons());
	}

	System.Collections.IEnumerator delayAddButtons()
	{
		yield return new WaitForSeconds(ShowButtonDelay);
		// Clear runs before AddUIButton so the previous model's buttons are destroyed first; with
		// an empty list the old buttons stay.
		if (ModelButtonList != null && ModelButtonList.Count > 0 && ModelActionManager.Instance != null)
		{
			ModelActionManager.Instance.Clear();
			ModelActionManager.Instance.AddUIButton(ModelButtonList);
		}

		if (DefualtChoseButton != null)
		{
			// Runs even without a ModelActionManager, so the default action still plays.
			DefualtChoseButton.onClickModel();
		}

	}

	private void getButtons()
	{
		var buttons = this.GetGameObjectByChildrenWhere<ModelUIButton>(m => m.GetComponent<ModelUIButton>() != null);
		if (buttons != null)
		{
			ModelButtonList = new List<ModelUIButton>(buttons);
		}
	}

	void Update()
	{
	}

	void OnEnable()
	{
		showButtons();
	}
}
