using UnityEngine;

/// <summary>
/// A held weapon under the avatar's hand. It fires on its owner's client while TriggerPressed, until
/// the match ends, and replays each shot on every client through the owner's RPCs. A shop preview
/// copy has no owner.
/// </summary>
public class Weapon : MonoBehaviour
{
    [Header("Firing")]
    public float FireRate = 0.2f;                   //Seconds between shots
    public int ClipSize = 30;
    public int AmmoInClip;                          //Filled in Awake
    [SerializeField] float m_damage = 10f;
    public float PhysicalForce = 5f;                //Ragdoll push given to a victim
    public float MaxEffectiveRange = 10000f;        //SQUARED units, as TOOLS.DistanceSqrMagnitude
    public float MinEffectiveRange = 2f;
    public bool ServerOnly;                         //Only the master runs TriggerWeapon

    [Header("Setup")]
    public int AnimationGroupID;                    //Animator int "WeapClass"
    public bool IsInLoadout;                        //Every character gets this weapon
    public Transform myBulletOrigin;
    public float ZoomFieldOfView = 30f;

    public bool TriggerPressed;
    public bool mIsSniping;
    public int? mID;

    public float Damage { get { return m_damage; } set { m_damage = value; } }

    Character m_owner;
    bool m_reloading;
    float m_nextFireTime;

    protected Character Owner
    {
        get
        {
            if (!m_owner)
                m_owner = GetComponentInParent<Character>();
            return m_owner;
        }
    }

    void Awake()
    {
        AmmoInClip = ClipSize;
    }

    void Update()
    {
        Character owner = Owner;
        if (!owner || !owner.photonView.isMine || owner.MyHp <= 0 || !TriggerPressed || m_reloading || Time.time < m_nextFireTime || GAME.instance.CurrentState == GameState.End)
            return;

        if (AmmoInClip <= 0)
        {
            Reload();
            return;
        }

        AmmoInClip--;
        m_nextFireTime = Time.time + FireRate;
        owner.photonView.RPC("rpcFireAnim", PhotonTargets.All);
        // The game fires on the fire clip's "animTriggerWeapon" event; no clips play here, so fire now.
        TriggerWeapon();
    }

    public void Select()
    {
        gameObject.SetActive(true);
        if (Owner && Owner.MyAnimator)
            Owner.MyAnimator.SetInteger("WeapClass", AnimationGroupID);
    }

    public void Deselect()
    {
        gameObject.SetActive(false);
    }

    public void Reload()
    {
        if (m_reloading || AmmoInClip >= ClipSize || !Owner)
            return;
        m_reloading = true;
        Owner.photonView.RPC("OnReloadWeapon", PhotonTargets.All);
    }

    //"OnReloadComplete" animation event, relayed by Character
    public void OnReloadComplete()
    {
        AmmoInClip = ClipSize;
        m_reloading = false;
    }

    public bool IsReloading()
    {
        return m_reloading;
    }

    public bool HasSufficientAmmo()
    {
        return AmmoInClip > 0;
    }

    public bool IsServerOnly()
    {
        return ServerOnly;
    }

    /// <summary>
    /// The moment of the shot. Runs on the owner's client (the master's for server-only weapons)
    /// and sends the shot, with a seed for the spread and a projectile id, to every client.
    /// </summary>
    public virtual void TriggerWeapon()
    {
        Character owner = Owner;
        if (!owner || (ServerOnly ? !PhotonNetwork.isMasterClient : !owner.photonView.isMine))
            return;

        Transform origin = owner.BulletOrigin ? owner.BulletOrigin : myBulletOrigin;
        Vector3 dir = owner.CrosshairPosition != Vector3.zero ? (owner.CrosshairPosition - origin.position).normalized : origin.forward;
        owner.photonView.RPC("OnSyncFireWeapon", PhotonTargets.All, origin.position, dir, Random.Range(0, 100000), PhotonNetwork.AllocateViewID());
    }

    //rpcFireAnim, on every client
    public void playUseAnim()
    {
        Character owner = Owner;
        if (!owner)
            return;
        if (owner.MyAnimator)
            owner.MyAnimator.SetTrigger("Fire");
        if (HudManager.instance && GAME.instance.SpectatedCharacter == owner)
            HudManager.instance.OnWeaponFired();
    }

    //Replays a shot on this client; melee or hitscan kinds would override these
    public virtual void OnNetWeaponFired(Vector3 pos, Vector3 dir, int seed)
    {
    }

    public virtual void OnNetWeaponFired(Vector3 pos, Vector3 dir, int seed, int projectileID)
    {
        OnNetWeaponFired(pos, dir, seed);
    }

    public virtual void OnNetMelee()
    {
    }
}
