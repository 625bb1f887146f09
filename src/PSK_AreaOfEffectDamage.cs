using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Splash damage when the projectile it sits on is destroyed: every Damageable with a HitBox within
/// Radius is hit once.
/// </summary>
public class PSK_AreaOfEffectDamage : MonoBehaviour
{
    public float Radius = 5f;

    public void DealDamage(Vector3 pos, Character owner, PSK_DamageInfo info)
    {
        // Runs on every client, so only the owner's one sends damage.
        if (!owner || !owner.photonView.isMine)
            return;

        info.Position = pos;
        List<Damageable> done = new List<Damageable>();
        Collider[] cols = Physics.OverlapSphere(pos, Radius);
        for (int i = 0; i < cols.Length; i++)
        {
            HitBox hit = cols[i].GetComponent<HitBox>();
            if (hit && hit.MyOwner && !done.Contains(hit.MyOwner))
            {
                done.Add(hit.MyOwner);
                cols[i].SendMessage("OnTakeDamage", info, SendMessageOptions.DontRequireReceiver);
            }
        }
    }
}
