/*
 * On death, the master client spawns the named effect if one is set, and every client destroys the
 * object.
 */
using UnityEngine;

public class ExplodeOnDeath : MonoBehaviour {
	public string m_ActivationVfx;

	void OnDeath()
	{
		if(PhotonNetwork.isMasterClient)
			if(m_ActivationVfx != string.Empty)
				VfxManager.instance.createGlobalEffect(m_ActivationVfx, transform.position, Vector3.zero);
		
		Destroy(gameObject);
	}
}
