using UnityEngine;

/// <summary>
/// Moves kinematically along m_direction in FixedUpdate. Hits come only from the base sphere sweep
/// in Update.
/// </summary>
public class PSK_RaycastProjectile : PSK_Projectile
{
    public override void Setup(Character owner, Vector3 pos, Quaternion rot, int projectileID)
    {
        base.Setup(owner, pos, rot, projectileID);
        // projectileID must match on all clients for rpcDestroy and rpcRemove to reach this shot.
        this.photonView.viewID = projectileID;
    }

    /// <summary>
    /// Setup this projectile. Set up the raycast information, inherited velocity and add additional forces.
    /// </summary>
    /// <param name="owner">The owner Character.</param>
    /// <param name="pos">Initial Position in world space</param>
    /// <param name="rot">Initial Rotation in world space</param>
    public override void Setup(Character owner, Vector3 pos, Quaternion rot)
    {
        
        base.Setup(owner, pos, rot);
        if (!m_isInitialised)
        {
            m_isInitialised = true;
        }
        // Radius of the base sweep. 0 makes it a plain ray.
        m_bulletThickness = m_weapon.BulletThickness;
    }

    /// <summary>
    /// Handle visual updates in Update.
    /// </summary>
    void Update()
    {
        //Call our base classes update method
        base.Update();
    }

    /// <summary>
    /// Handle movement of the projectile in FixedUpdate
    /// </summary>
    void FixedUpdate()
    {
        //Call our base classes update method
        base.FixedUpdate();

        //If this bullet should move, and it has projectile speed, move our bullet
        if (ApplyConstantSpeed && m_constantSpeed > 0)
        {
            // localPosition matches world position only while the projectile has no parent.
            m_transform.localPosition += m_direction * Time.deltaTime;
        }
        
    }

    public override void ReflectProjectile(Vector3 normal)
    {
        m_transform.forward = Vector3.Reflect(m_transform.forward, normal);
        m_direction = m_transform.forward * m_constantSpeed;
    }

    public override void Destroy()
    {
        base.Destroy();
        if (photonView)
        {
            // Releases the view id so it can be allocated again for another shot.
            PhotonNetwork.UnAllocateViewID(photonView.viewID);
        }
    }

    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(transform.position, m_bulletThickness);
    }
}
