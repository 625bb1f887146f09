using UnityEngine;

/// <summary>
/// Scene singleton that shows a pooled effect on every client. Needs a PhotonView beside it.
/// </summary>
public class VfxManager : Photon.MonoBehaviour
{
    public static VfxManager instance;

    void Awake()
    {
        instance = this;
    }

    public void createGlobalEffect(string fx, Vector3 pos, Vector3 eulers)
    {
        photonView.RPC("rpcCreateEffect", PhotonTargets.All, fx, pos, eulers);
    }

    [PunRPC]
    public void rpcCreateEffect(string fx, Vector3 pos, Vector3 eulers)
    {
        PoolManager.Spawn(fx).GetComponent<vfx_Particle>().init(pos, Quaternion.Euler(eulers));
    }
}
