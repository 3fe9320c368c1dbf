/*
 * Base for model buttons: subclasses supply click, enable and disable behaviour, and
 * ModelUIButtonPrefabs reads the texture, labels, size (default 166 by 69) and local position from
 * these fields.
 */
using UnityEngine;

public abstract class ModelUIButton : MonoBehaviour
{
	public abstract void onClickModel(params object[] objs);
	public abstract void onModelEnable();
	public abstract void onModelDisable();
	public Texture ButtonBackgroundTexture;
	public string ButtonName = string.Empty;
	public string ButtonSubName = string.Empty;
	public int ButtonX = 0;
	public int ButtonY = 0;
	public int ButtonHeight = 69;
	public int ButtonWidth = 166;
}
