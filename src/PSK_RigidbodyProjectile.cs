using UnityEngine;

/// <summary>
/// Physics-driven projectile. The rigidbody moves it and the base sweep still detects hits.
/// </summary>
public class PSK_RigidbodyProjectile : PSK_Projectile
{
    [Tooltip("Vertical force added on creation: useful to make arcing projectiles. eg. grenades")]
    public float yForce;                                                    //Vertical force added on creation: useful to make arcing projectiles. eg. grenades

    public override void Setup(Character owner, Vector3 pos, Quaternion rot, int projectileID)
    {
        base.Setup(owner, pos, rot, projectileID );
        // Same view-id rule as the raycast projectile: the id must match on every client.
        photonView.viewID = projectileID;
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
            //rigidbodyProjectiles use a rigidbody, so see if we have one
            m_rigidbody = GetComponent<Rigidbody>();

            //If we don't have a rigidbody, add one
            if (m_rigidbody == null)
            {
                // Done only once per pooled instance, because m_isInitialised gates it.
                Debug.LogWarning("Rigidbody Projectile requires a rigidbody. Adding one. Add A rigidbody to prefab to optimise.");
                m_rigidbody = gameObject.AddComponent<Rigidbody>();
            }
            //Check for collider
            m_collider = GetComponent<Collider>();
            if (m_collider == null)
            {
                Debug.LogWarning("Rigidbody Projectile requires a collider. Adding one. Add a collider to prefab to optimise.");
                m_collider = gameObject.AddComponent<SphereCollider>();
            }

            m_isInitialised = true;

           
        }
        //Make sure the rigidbody and collider are enabled
        m_bulletThickness = m_weapon.BulletThickness;
        // Destroy() made the body kinematic and turned off the collider; a reused shot needs both
        // back.
        m_rigidbody.isKinematic = false;
        m_collider.enabled = true;

        // Ignoring every owner collider stops a shot spawned inside the owner from hitting or
        // pushing them. The ignore pairs persist across reuse.
        Collider[] cols = m_owner.GetComponentsInChildren<Collider>();

        for( int i = 0; i < cols.Length;i++)
        {
            Physics.IgnoreCollision(m_collider, cols[i]);
        }

        //Move the projectile in the direction of fire, Include vertical force for things like falling rockets/grenades
        m_rigidbody.AddForce((m_direction + new Vector3(0, yForce, 0)),ForceMode.Impulse);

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
        //If we should apply constant speed and have projectile speed, then move our bullet
        if (ApplyConstantSpeed && m_constantSpeed > 0)
        {
            // The velocity is held at the projectile speed along its facing. Turn it off for plain
            // thrown arcs.
            m_rigidbody.velocity = m_transform.forward * m_constantSpeed;
        }
        
    }

    /// <summary>
    /// Stop our rigidbody from moving and disable our collider.
    /// </summary>
    public override void Destroy()
    {
        //Call our base classes destroy method
        base.Destroy();

        //Stop the rigidbody and disable the collider
        m_rigidbody.isKinematic = true;
        // Kinematic stops physics motion and the disabled collider stops contacts while the shot
        // waits to despawn.
        m_collider.enabled = false;
    }


    void OnDrawGizmos()
    {
        Gizmos.color = Color.red;
        Gizmos.DrawWireSphere(m_transform.position, m_bulletThickness);
    }
}
