/// <summary>
/// What a projectile does on a surface with this tag.
/// </summary>
[System.Serializable]
public class PSK_ProjectileSurfaceInfo
{
    public string Tag = "";
    public string hitFX = "";                       //PoolManager name; empty means none
    public float bounceChance;                      //0..1
    public float surfaceOffset;
    public float EnergyLoss;                        //0 passes through, 1 stops
    public bool Damageable;
}
