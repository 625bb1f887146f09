using UnityEngine;
using System;
using System.Collections.Generic;

[AddComponentMenu("Game Essentials/Projectile System Kit/PSK Projectile Damage Dealer")]
public class PSK_Projectile : Photon.MonoBehaviour
{
    [Tooltip("Layers this projectile can affect.")]
    public LayerMask potentialTargets;								//Layers this projectile can affect.

    [Tooltip("ATTACH: follow the hit transform, DESTROY: just destroy self")]
    public PSK_ProjectileImpactMode ImpactAction;//ATTACH: follow the hit transform, DESTROY: just destroy self

    [Tooltip("How long after impact should we destroy the projectile")]
    public float DestroyDelay = 0;							//How long after impact should we destroy the projectile

    [Tooltip("Creates an object on the projectile when it is being destroyed. eg. explosions")]
    public string destructionFX;						//Creates an object on the projectile when it is being destroyed. eg. explosions

    [Tooltip("Spawn a default hit effect regardless of surface hit? Useful for projectiles like rockets.")]
    public string defaultImpactFX;							//Spawn a default hit effect regardless of surface hit? Useful for projectiles like rockets.

    [Tooltip("Determine what happens when various tags are hit. Object can be an effect such as dust/sparks. EnergyLoss determines how strong a tag is. eg. 0->We pass right through (Water), 1->Instant stop (A metal wall)")]
    public PSK_ProjectileSurfaceInfo[] TagSpecificInfo;								//Determine what happens when various tags are hit. Object can be an effect such as dust/sparks. EnergyLoss determines how strong a tag is. eg. 0->We pass right through (Water), 1->Instant stop (A metal wall)

    public Character m_owner;

    protected Transform m_trackedTarget;

    protected bool m_isInitialised = false;

    protected Vector3 m_direction = new Vector3();							//Local Direction the projectile is heading
    protected Vector3 m_lastPosition;										//This frames position

    public bool ApplyConstantSpeed = true;									//Should we move the projectile?
    public float TracerDisplayDistance = 1.0f;								//Once this projectile has travelled this amount of distance , allow tracers or rendered versions of the projectile
    protected float m_energy = 1.0f;										//Projectile energy is used to penetrate surfaces. As it penetrates the collider it will lose energy
    protected float m_constantSpeed = 10;                                   //Can be a defined speed, needs ApplyConstantSpeed to be set to true
    protected Vector3 m_startPosition;										//Where the projectile started - used for TracerDisplayDistance
    [Tooltip("How long does this projectile exist.")]
    public float Lifetime = 5;												//How long does this projectile exist.

    protected Transform m_transform;
    protected Rigidbody m_rigidbody;
    protected Collider m_collider;

    protected ProjectileWeapon m_weapon;

    [Tooltip("Amount of parent velocity to maintain. 0 - 1")]
    public float InheritVelocityScale = .5f;								//Amount of parent velocity to maintain. 0 - 1
    protected ParticleSystem m_particleSystem;								//Cached reference to the particle system if available. This should go inside the particle prefab for tracers and various effects on fire.
    protected TrailRenderer m_trailRenderer;								//Cached reference to a trail renderer if available. This should go inside the particle prefab for tracers and various effects on fire.
    protected LineRenderer m_lineRenderer;
    private float m_lifetime;

    protected RaycastHit m_lastHit;											//This frames collision information
    [Tooltip("Offset from the collision surface, useful for stopping AOE checks from hitting ground/tiny extrusions")]
    public float mDistanceAwayFromSurface = .2f;								//Offset from the collision surface, useful for stopping AOE checks from hitting ground/tiny extrusions

    protected float m_bulletThickness;                                      //Why should we replicate sphereCast functionality!?

    protected List<Collider> m_hitColliders = new List<Collider>();			//We don't want to hit the same collider twice. So prevent this using a list
    private PSK_AreaOfEffectDamage m_areaOfEffectDamage;                    //Cache reference to the AOE script if required.

    protected PSK_DamageInfo m_dmgInfo = new PSK_DamageInfo();			    //Holds info about our damage. Can send things such as damage, damage multi, damage type, original owner etc.
    //Cache references to our wielded weapon, and last ray hit information for accuracy during limb targeting
    public PSK_DamageInfo MyDamageInfo
    {
        get { return m_dmgInfo; }
        protected set { m_dmgInfo = value; }
    }

    public ProjectileWeapon MyWeapon
    {
        get { return m_weapon; }
        protected set { m_weapon = value; }
    }

    public RaycastHit myLastHit
    {
        get { return m_lastHit; }
        protected set { m_lastHit = value; }
    }

    /// <summary>
    /// Base ignores projectileID; subclasses assign it to their PhotonView so RPCs reach the same
    /// shot on every client.
    /// </summary>
    public virtual void Setup(Character owner, Vector3 pos, Quaternion rot, int projectileID)
    {
        //This is just to replicate the raycasthit Setup -Does nothing in here by default, but can be overriden for other types.
        Setup(owner, pos, rot);
    }

    /// <summary>
    /// Setup this projectile. 
    /// </summary>
    /// <param name="owner">The owner Character.</param>
    /// <param name="pos">Initial Position in world space</param>
    /// <param name="rot">Initial Rotation in world space</param>
    public virtual void Setup(Character owner, Vector3 pos, Quaternion rot)
    {
        //Do we need to initialise this script?
        if (!m_isInitialised)
        {
            //Cache references to some important components
            m_transform = transform;
            // Runs only while m_isInitialised is false; subclasses set it after their own caching,
            // so a reused pooled instance skips these lookups.
            m_particleSystem = GetComponentInChildren<ParticleSystem>();
            m_trailRenderer = GetComponentInChildren<TrailRenderer>();
            m_lineRenderer = GetComponentInChildren<LineRenderer>();

            //If this has an AOE Damage component, get a reference to it
            m_areaOfEffectDamage = GetComponent<PSK_AreaOfEffectDamage>();
        }
        //Store our owner character and get their weapon
        m_owner = owner;
        // Throws InvalidCastException if the owner's current weapon is not a ProjectileWeapon.
        m_weapon = (ProjectileWeapon)owner.GetCurrentWeapon();

        //Reset our list of hit colliders
        m_hitColliders.Clear();
        //Reset our target tracking object
        m_trackedTarget = null;

        //Set our position and store it
        m_transform.position = pos;
        m_transform.rotation = rot;
        // Read back after assignment; range and tracer distance are both measured from here.
        m_startPosition = m_transform.position;

        //Set our lifetime
        m_lifetime = Time.time + this.Lifetime;

        //Set our position, direction etc.
        m_lastPosition = pos;
        // Each tagged surface subtracts its EnergyLoss, e.g. strength 1 with loss 0.4 goes 1 ->
        // 0.6 -> 0.2 -> -0.2, passing two surfaces and stopping on the third.
        m_energy = m_weapon.ProjectileStrength;
        m_constantSpeed = m_weapon.ProjectileSpeed;

        //Set dmg info
        m_dmgInfo.Damage = owner.GetCurrentWeapon().Damage;
        m_dmgInfo.ownerID = this.m_owner.photonView.viewID;
        m_dmgInfo.DamageType = this.m_weapon.mID;

        //Do we have a particle system? Set our tint
        if (m_particleSystem)
        {
            // The main module is a struct that writes through to the particle system, so setting
            // startColor on this copy takes effect.
            var main = m_particleSystem.main;
            main.startColor = m_weapon.ProjectileTint;
        }

        //Do we have a trailrenderer? Clear it
        if (m_trailRenderer)
        {
            // Without this a reused instance draws a trail from its last despawn point to the new
            // spawn point.
            m_trailRenderer.Clear();
        }

        // Point 0 anchors at the muzzle; Update keeps point 1 on the projectile.
        if (m_lineRenderer)
        {
            m_lineRenderer.SetPosition(0, m_startPosition);
            m_lineRenderer.endColor = Color.white;
        }
        
        //Set the direction, including our owners velocity
        m_direction = m_transform.forward * this.m_constantSpeed;
        // m_direction is a velocity, not a unit vector, e.g. speed 100 and owner velocity (0,0,10)
        // at scale 0.5 gives forward*100 + (0,0,5).
        m_direction += m_owner.MyVelocity * InheritVelocityScale;        //Inherit our owners velocity

        // Destroy() disables the component, so a reused instance must be re-enabled here.
        enabled = true;
    }

    /// <summary>
    /// If no view has this id the target stays null and the shot flies straight. A found view must
    /// carry a Damageable.
    /// </summary>
    public void TrackTarget(int vID)
    {
        PhotonView pv = PhotonView.Find(vID);
        if (pv) {
            m_trackedTarget = pv.GetComponent<Damageable>().MyCameraPivot;
        }
        m_targetSeekStrength = m_weapon.CrosshairTargetTrackingStrength;
    }

    float m_targetSeekStrength;
    /// <summary>
    /// Projectile Update
    /// </summary>
    public void Update()
    {
        //If this projectile has travelled beyond its maximum travel distance or lifetime, destroy it
        if (TOOLS.DistanceSqrMagnitude(m_startPosition, m_transform.position) > m_weapon.MaxEffectiveRange || Time.time >= m_lifetime && DestroyDelay <= 0)
        {
            //If this projectile has no destroy delay, despawn it
            if (DestroyDelay <= 0)
            {
                // Removed without destructionFX or area damage, unlike the OnProjectileEnd path.
                OnProjectileExpired();
            }
            //if this has a destroy delay, allow collisions and then destroy it after the delay has passed.
            else
            {
                // Only the range check reaches here, because && binds tighter than ||, so the
                // lifetime test applies only when DestroyDelay <= 0.
                OnProjectileEnd();
            }
            // No movement or collision work on a projectile that is already ending.
            return;
        }

        //If this object has a particle system then play it
        if (m_particleSystem && TOOLS.DistanceSqrMagnitude(m_startPosition, m_transform.position) >= TracerDisplayDistance)
        {
            // The tracer starts only after the shot has moved TracerDisplayDistance from the
            // muzzle.
            if (!m_particleSystem.isPlaying)
            {
                m_particleSystem.Play();
            }
        }

        // check if out projectile needs to track a target
        if (m_trackedTarget != null) {
            // Turns by a fraction m_targetSeekStrength * deltaTime toward the target each frame.
            Quaternion rot = Quaternion.LookRotation(m_trackedTarget.position - m_transform.position);
            transform.rotation = Quaternion.Slerp(m_transform.rotation, rot, m_targetSeekStrength * Time.deltaTime);
            // Rebuilt from forward at constant speed, which drops any velocity inherited from the
            // owner.
            m_direction = m_transform.forward * m_constantSpeed;
        }

        //If we have a line renderer then update it
        if (m_lineRenderer)
        {
            m_lineRenderer.SetPosition(1, m_transform.position);
        }

        // The sweep catches surfaces that per-frame movement would step over. Only
        // potentialTargets layers are tested.
        if (Physics.SphereCast(m_lastPosition, m_bulletThickness, m_transform.position - m_lastPosition, out m_lastHit, Vector3.Distance(m_transform.position, m_lastPosition), potentialTargets))
        {
            //Update Position;
            m_lastPosition = m_lastHit.point;
            // m_lastPosition is overwritten with the current position right after this call.
            OnCollision(m_lastHit);
        }
        //Update our last position
        m_lastPosition = m_transform.position;
    }

    /// <summary>
    /// Fixed projectile update. Leave child classes to handle this.
    /// </summary>
    public void FixedUpdate()
    {
    }

    /// <summary>
    /// Collision detection. Checks if our projectile hit anything its allowed to hit, then checks if it hit an object with an appropriate tag
    /// </summary>
    /// <param name="mLastHit">RaycastHit information</param>
    public virtual void OnCollision(RaycastHit mLastHit)
    {
        HitBox hit = mLastHit.collider.GetComponent<HitBox>();

        //Skip self hits
        if (hit) {
            // Owner and teammate hits return before the collider is recorded, so they are tested
            // again on every frame the shot overlaps them.
            if (hit.MyOwner == this.m_owner || ( GAME.instance.CurrentMode.TeamPlay && hit.MyOwner.MyTeam == this.m_owner.MyTeam)) {
                return;
            }
        }

        //Loop through our list of hit colliders, if this is already in the list, dont allow more collision events.
        for (int i = 0; i < m_hitColliders.Count; i++)
        {
            // Each collider is handled at most once per shot. Setup clears the list.
            if (m_hitColliders[i] == mLastHit.collider) { return; }
        }
        // Spawned for every accepted hit, whatever the surface tag.
        if (defaultImpactFX != string.Empty){
            GameObject g = PoolManager.Spawn(defaultImpactFX);
            g.GetComponent<vfx_Particle>().init(mLastHit.point, Quaternion.LookRotation(mLastHit.normal));
        }
        int numHit = 0;
        //If we hit an object with a tag that has info stored
        for (int i = 0; i < TagSpecificInfo.Length; i++)
        {
            if (mLastHit.collider.CompareTag(TagSpecificInfo[i].Tag))
            {

                // An entry without hitFX skips only its FX and decal. The second loop still
                // applies that entry's energy loss and damage.
                if (TagSpecificInfo[i].hitFX == string.Empty) { continue; }
                GameObject g = PoolManager.Spawn(TagSpecificInfo[i].hitFX);
                g.GetComponent<vfx_Particle>().init(mLastHit.point, Quaternion.LookRotation(mLastHit.normal));
                if (m_weapon.CreateDecal) {
                    DecalManager.I.placeDecal( mLastHit, m_weapon.MyDecalInfo );
                }
                numHit++;
            }
        }

        //If we hit an object with a tag that has info stored
        for (int i = 0; i < TagSpecificInfo.Length; i++)
        {
            if (mLastHit.collider.CompareTag(TagSpecificInfo[i].Tag))
            {

                //Add the hit collider to the list to prevent a single projectile hitting multiple times
                m_hitColliders.Add(mLastHit.collider);

                //Attempt to bounce the projectile off the surface
                if (TagSpecificInfo[i].bounceChance > 0 && TagSpecificInfo[i].bounceChance > 0 && UnityEngine.Random.value <= TagSpecificInfo[i].bounceChance)
                {
                    // Placed off the surface before reflecting, so the next sweep does not start
                    // inside the collider.
                    m_transform.position = mLastHit.point + mLastHit.normal * TagSpecificInfo[i].surfaceOffset;
                    ReflectProjectile(mLastHit.normal);
                }

                //Reduce the bullet energy. This simulates the projectile expending energy to penetrate the target
                m_energy -= TagSpecificInfo[i].EnergyLoss;

                //If our bullet has used all of its energy, destroy it.
                if (m_energy <= 0)
                {
                    //Move to surface so we dont show partially within surface
                    m_transform.position = mLastHit.point + mLastHit.normal * TagSpecificInfo[i].surfaceOffset;
                    // This disables the component but the loop continues, so damage below still
                    // applies, using the surface position just set.
                    OnProjectileEnd();
                }

                //if we're allowed to damage, damage the object
                if (TagSpecificInfo[i].Damageable && m_owner.photonView.isMine)
                {
                    // Only the owner's client sends damage, so one hit is not applied once per
                    // client.
                    m_dmgInfo.Position = m_transform.position;
                    // Colliders without an OnTakeDamage receiver are skipped silently.
                    mLastHit.collider.SendMessage("OnTakeDamage", m_dmgInfo, SendMessageOptions.DontRequireReceiver);
                }
            }
        }
    }

    /// <summary>
    /// Destroy our projectile
    /// </summary>
    public virtual void Destroy()
    {
        // Only stops Update. Despawning happens through the RPCs, and subclasses also stop physics
        // here.
        enabled = false;
    }

    /// <summary>
    /// Does nothing here, so bounces only change direction in subclasses that override it.
    /// </summary>
    public virtual void ReflectProjectile(Vector3 normal)
    {

    }

    void OnProjectileExpired()
    {
        // Disabled at once, so the shot stops moving and hitting while it waits for the host's
        // RPC.
        this.Destroy();
        
        if (photonView) {
            // Only the host sends removal, so the shot is despawned exactly once on every client;
            // other clients keep it disabled until then.
            if (PhotonNetwork.isMasterClient) {
                this.photonView.RPC("rpcRemove", PhotonTargets.All);
            }
        }
        else {
            // Without a PhotonView there is nobody to notify, so remove locally.
            this.rpcRemove();
        }
    }

    void OnProjectileEnd()
    {
        Destroy();
        if (DestroyDelay > 0)
        {

            // Invoked by name, so renaming DestroyProjectile silently stops the delayed destroy.
            Invoke("DestroyProjectile", DestroyDelay);
        }
        else
        {
            DestroyProjectile();
        }
    }

    private void DestroyProjectile()
    {
        if (photonView) {
            if (PhotonNetwork.isMasterClient) {
                // The host's position is sent so every client places FX and area damage at the
                // same point.
                this.photonView.RPC("rpcDestroy", PhotonTargets.All, m_transform.position);
            }
        }
        else {
            this.rpcDestroy(m_transform.position);
        }
    }

    [PunRPC]
    public void rpcDestroy(Vector3 pos)
    {
        // FX and area damage run before despawn, while the position and damage info are still
        // valid.
        if (destructionFX != string.Empty) {
            GameObject g = PoolManager.Spawn(destructionFX);
            g.GetComponent<vfx_Particle>().init(pos, Quaternion.identity);
        }

        if (m_areaOfEffectDamage)
        {
            m_areaOfEffectDamage.DealDamage(pos, this.m_owner, this.m_dmgInfo);
        }
        PoolManager.Despawn(this.gameObject);
        if (m_particleSystem)
        {
            // Cleared so the next reuse of this instance does not show old particles.
            m_particleSystem.Clear(true);
        }
    }

    [PunRPC]
    public void rpcRemove()
    {
        PoolManager.Despawn(this.gameObject);
        if (m_particleSystem)
        {
            m_particleSystem.Clear(true);
        }
    }
}
