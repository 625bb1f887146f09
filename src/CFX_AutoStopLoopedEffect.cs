using UnityEngine;

[RequireComponent(typeof(ParticleSystem))]
public class CFX_AutoStopLoopedEffect : MonoBehaviour
{
    public float effectDuration = 2.5f;

    private float timeLeft;

    private void OnEnable()
    {
        // Reset on enable so a pooled or reactivated effect runs its full duration again.
        this.timeLeft = this.effectDuration;
    }

    private void Update()
    {
        if (this.timeLeft > 0f)
        {
            this.timeLeft -= Time.deltaTime;
            if (this.timeLeft <= 0f)
            {
                // Stop(true) also stops child systems and lets live particles fade out. timeLeft is then
                // at or below 0, so this runs only once per enable.
                base.GetComponent<ParticleSystem>().Stop(true);
                CFX_Demo_Translate component = base.gameObject.GetComponent<CFX_Demo_Translate>();
                if (component != null)
                {
                    component.enabled = false;
                }
            }
        }
    }
}
