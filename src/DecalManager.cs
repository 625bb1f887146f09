using UnityEngine;

/// <summary>
/// Scene singleton that places pooled decals on surfaces.
/// </summary>
public class DecalManager : MonoBehaviour
{
    public static DecalManager I;

    void Awake()
    {
        I = this;
    }

    public void placeDecal(RaycastHit hit, DecalInfo info)
    {
        Transform t = PoolManager.Spawn(info.DecalPrefabName).transform;
        t.position = hit.point;
        t.rotation = Quaternion.LookRotation(hit.normal);
    }
}
