using UnityEngine;

/// <summary>
/// Keeps one interstitial loaded; m_IsInterstitialsReady tells the survival overlay to offer it.
/// </summary>
public class SE_Monetization_Ads : MonoBehaviour {

    public static SE_Monetization_Ads instance;

    public bool m_IsInterstitialsReady;

    private void Awake()
    {
        if (instance == null)   // a second GAME object destroys itself
            instance = this;
    }

    private void Start()
    {
        AndroidAdMob.Client.OnInterstitialLoaded += OnInterstitialLoaded;
        AndroidAdMob.Client.OnInterstitialClosed += OnInterstitialClosed;
        AndroidAdMob.Client.LoadInterstitialAd();
    }

    private void OnDestroy()
    {
        AndroidAdMob.Client.OnInterstitialLoaded -= OnInterstitialLoaded;
        AndroidAdMob.Client.OnInterstitialClosed -= OnInterstitialClosed;
    }

    public void ShowInterstitial()
    {
        if (m_IsInterstitialsReady)
            AndroidAdMob.Client.ShowInterstitialAd();
    }

    private void OnInterstitialLoaded()
    {
        m_IsInterstitialsReady = true;
    }

    private void OnInterstitialClosed()
    {
        // each interstitial shows once, so the next one is requested at once
        m_IsInterstitialsReady = false;
        AndroidAdMob.Client.LoadInterstitialAd();
    }
}
