using UnityEngine;

/// <summary>
/// Sniper scope overlay. Each shot kicks the scope image up in scale and it settles back.
/// </summary>
public class HudScope : MonoBehaviour {

    public Transform ScopeImage;
    public float RecoilScale = 1.1f;
    public float RecoverSpeed = 8f;

    private void Update()
    {
        if (ScopeImage)
            ScopeImage.localScale = Vector3.Lerp(ScopeImage.localScale, Vector3.one, Time.deltaTime * RecoverSpeed);
    }

    public void Show(GameObject overlay)
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void OnWeaponFired()
    {
        if (ScopeImage)
            ScopeImage.localScale = Vector3.one * RecoilScale;
    }
}
