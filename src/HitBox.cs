using UnityEngine;

public class HitBox : MonoBehaviour {
    public bool DestroyColliderOnDeath;
	public Damageable MyOwner;
    public float Multiplier = 1.0f;
	
	void Start () 
	{
		MyOwner = GetComponentInParent<Damageable>();
    }

	void OnTakeDamage(PSK_DamageInfo info)
    {
        //block damage between teammates
	    if (GAME.instance.CurrentMode.TeamPlay && !GAME.instance.CurrentMode.FriendlyFire)
	    {
            PhotonView PV = PhotonView.Find(info.ownerID);

	        if (PV && MyOwner)
            {
                if (PV.GetComponent<Damageable>().MyTeam == MyOwner.MyTeam) //dont apply Damage between teammates.
                {
                    return;
                }
            }
        }
        
        if (MyOwner)
	    {
            // Damage is applied locally only when the master also owns the target; otherwise it
            // goes by RPC to the target's owner.
            if (PhotonNetwork.isMasterClient && MyOwner.photonView.isMine) //if we are the master client and the damageable is owned by us, apply it directly
	        {
	            // Multiplier applies only when allowMultiplier is set; 20 damage on a 2.0 hitbox
	            // deals 40.
	            MyOwner.takeDamage((info.Damage * ((info.allowMultiplier) ? Multiplier : 1.0f)), info.ownerID, info.Position);
	        }
	        else
	        {
                //RPC damage to the client if its not me
                MyOwner.photonView.RPC("takeDamage", MyOwner.photonView.owner, (info.Damage * ((info.allowMultiplier) ? Multiplier : 1.0f)), info.ownerID, info.Position);
            }
        }
    }
}
