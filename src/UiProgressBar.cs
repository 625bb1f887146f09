using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Fills an image by Value / MaxValue and optionally shows "Value/MaxValue".
/// </summary>
public class UiProgressBar : MonoBehaviour {

    public Image uiFill;
    public Text uiText;
    public float Value;
    public float MaxValue;

    private void Update()
    {
        uiFill.fillAmount = MaxValue > 0 ? Value / MaxValue : 0;
        if (uiText)
            uiText.text = Value + "/" + MaxValue;
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }
}
