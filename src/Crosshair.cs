using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// HUD crosshair. It turns red while a character is under it and flashes the hit marker on a hit.
/// </summary>
public class Crosshair : MonoBehaviour {

    public Image CrosshairImage;
    public GameObject HitMarker;
    public float HitMarkerTime = 0.2f;
    public Character CrosshairTarget;

    private float m_hitMarkerTimer;

    private void Update()
    {
        if (CrosshairImage)
            CrosshairImage.color = CrosshairTarget ? Color.red : Color.white;

        m_hitMarkerTimer -= Time.deltaTime;
        if (HitMarker)
            HitMarker.SetActive(m_hitMarkerTimer > 0);
    }

    public void Show()
    {
        gameObject.SetActive(true);
    }

    public void Hide()
    {
        gameObject.SetActive(false);
    }

    public void ShowHitMarker()
    {
        m_hitMarkerTimer = HitMarkerTime;
        if (HitMarker)
            HitMarker.SetActive(true);
    }
}
