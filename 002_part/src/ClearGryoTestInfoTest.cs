using UnityEngine;

public class ClearGryoTestInfoTest : MonoBehaviour
{
    public UILabel Label;
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {

    }

    /// <summary>
    /// Clears the shared log label when clicked.
    /// </summary>
    void OnClick()
    {
        if (Label != null)
        {
            Label.text = string.Empty;
        }
    }
}
