/*
 * UI side of one model button: SetUIButton copies texture, size, labels and position from a
 * ModelUIButton, after which this object's enable, disable and click messages are forwarded to
 * that button.
 */
using UnityEngine;

public class ModelUIButtonPrefabs : MonoBehaviour
{
	public UITexture UITexture;
	public UILabel TitleLabel;
	public UILabel SubTitlLable;

	private UIButton button;

	private ModelUIButton uiButton;

	void Start()
	{
		button = GetComponent<UIButton>();
	}

	// Update is called once per frame
	void Update()
	{

	}

	void OnEnable()
	{
		if (uiButton != null)
		{
			uiButton.onModelEnable();
		}
	}

	void OnDisable()
	{
		if (uiButton != null)
		{
			uiButton.onModelDisable();
		}
	}

	void OnClick()
	{
		if (uiButton != null)
		{
			uiButton.onClickModel();
		}
	}


	public void SetUIButton(ModelUIButton uiButton)
	{
		if (uiButton == null)
			return;
		if (this.UITexture != null)
		{
			this.UITexture.mainTexture = uiButton.ButtonBackgroundTexture;
			this.UITexture.width = uiButton.ButtonWidth;
			this.UITexture.height = uiButton.ButtonHeight;
		}
		if (TitleLabel != null)
		{
			TitleLabel.text = uiButton.ButtonName;
		}
		if (SubTitlLable != null)
		{
			SubTitlLable.text = uiButton.ButtonSubName;
		}

		// Set after ModelActionManager has parented the object, so ButtonX and ButtonY are
		// positions within that parent; scale is reset to one.
		transform.localPosition = new Vector3(uiButton.ButtonX, uiButton.ButtonY, 0);
		transform.localScale = new Vector3(1f, 1f, 1f);

		// Assigned last, so forwarding starts only after setup; the OnEnable that runs during
		// Instantiate comes before this and is not forwarded.
		this.uiButton = uiButton;
	}
}
