using UnityEngine;

/// <summary>
/// Sent with OnTakeDamage to a HitBox.
/// </summary>
public class PSK_DamageInfo
{
    public float Damage;
    public int ownerID;                             //Attacker's PhotonView id
    public int? DamageType;                         //Weapon mID
    public Vector3 Position;
    public float m_DamageForce;
    public bool allowMultiplier = true;             //Apply the HitBox multiplier
}
