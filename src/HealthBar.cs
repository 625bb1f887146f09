using UnityEngine;
using UnityEngine.UI;

public class HealthBar : MonoBehaviour
{
    public Image mHealthBar;
    public Text mHealthValue;

    public FadeTo mHealAnimation;
    private float m_lastHP;
    private Character m_lastSpectated;
    public bool AutoHide = true;
    private CanvasGroup mCanvasGroup;

    // Use this for initialization
    void Awake()
    {
        if (AutoHide)
        {
            mCanvasGroup = GetComponent<CanvasGroup>();
        }
    }

    // Use this for initialization
    void Start()
    {

    }

    // Update is called once per frame
    void Update()
    {
        // Hides the bar when nothing is spectated or the spectated character is dead, and skips
        // the rest of the frame so no stale values are written.
        if (GAME.instance.SpectatedCharacter == null || GAME.instance.SpectatedCharacter.MyHp <= 0)
        {
            if (AutoHide)
            {
                mCanvasGroup.alpha = 0;
            }
            return;
        }
        else
        {
            if (AutoHide)
                mCanvasGroup.alpha = 1;
        }

        // update hp bar
        mHealthBar.fillAmount = GAME.instance.SpectatedCharacter.MyHp / GAME.instance.SpectatedCharacter.MaxHP;

        //update hp value
        mHealthValue.text = GAME.instance.SpectatedCharacter.MyHp.ToString("N0");

        // do heal animation when heal, not when another character comes to be spectated
        if (m_lastHP != GAME.instance.SpectatedCharacter.MyHp)
        {
            if (GAME.instance.SpectatedCharacter.MyHp > m_lastHP && m_lastSpectated == GAME.instance.SpectatedCharacter)
            {
                mHealAnimation.enabled = true;
            }
            m_lastHP = GAME.instance.SpectatedCharacter.MyHp;
        }
        m_lastSpectated = GAME.instance.SpectatedCharacter;
    }
}
