/// <summary>
/// Two outcomes for a projectile impact: attach or destroy.
/// </summary>
public enum PSK_ProjectileImpactMode
{
    ATTACH,
    DESTROY
}
