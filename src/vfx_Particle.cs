using UnityEngine;

/// <summary>
/// Pooled effect. init places and plays it; GameEntity's timed pool returns it mLifetime seconds later.
/// </summary>
public class vfx_Particle : GameEntity
{
    public void init(Vector3 pos, Quaternion rot)
    {
        if (!m_initialized)
            Init();
        m_transform.position = pos;
        m_transform.rotation = rot;
        mDestroyMode = EntityDestroyMode.timedPool;
        m_lifeTime = Time.time + mLifetime;

        ParticleSystem ps = GetComponentInChildren<ParticleSystem>();
        if (ps)
            ps.Play();
    }
}
