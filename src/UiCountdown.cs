using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows mSeconds rounded up to whole seconds, never below zero.
/// </summary>
public class UiCountdown : MonoBehaviour {

    public Text uiText;
    public double mSeconds;

    private void Update()
    {
        uiText.text = Mathf.Max(0, Mathf.CeilToInt((float)mSeconds)).ToString();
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
