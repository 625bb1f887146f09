/*
 * Gives an object an optional timed end. OnEnable sets a deadline mLifetime seconds ahead, and
 * once Update sees Time.time pass it, the object goes back to PoolManager or is destroyed,
 * according to mDestroyMode. Init must run before either sound method, because it caches the
 * AudioSource they play through.
 */
using UnityEngine;

public class GameEntity : MonoBehaviour {


public float mLifetime = 1.0f;
public EntityDestroyMode mDestroyMode = EntityDestroyMode.none;

public enum EntityDestroyMode {

	none,
	timedPool,
	timedDestroy

}
protected Transform m_transform;
protected AudioSource m_audioSource;

protected bool m_initialized = false;

protected float m_lifeTime = 0;


    public void Init() {

        m_transform = transform;

        m_audioSource = GetComponent<AudioSource>();

        m_initialized = true;


    }

    public void OnEnable() {

        // With mode none the deadline is left unchanged, and Update's switch has no case for none,
        // so nothing happens. Enabling at 10.0 with mLifetime 1 ends the object on the first frame
        // after 11.0.
        if (mDestroyMode != EntityDestroyMode.none) { m_lifeTime = Time.time + mLifetime; }

    }


    public void playSound(AudioClip clip) {

        m_audioSource.PlayOneShot(clip);

    }


    public void playRandomSound(AudioClip[] clips) {

        if (clips.Length <= 0) { return; }

        // Random.Range with int arguments excludes the upper bound, so any index from 0 to
        // Length-1 can be picked.
        m_audioSource.PlayOneShot(clips[Random.Range(0, clips.Length)]);


    }


    public void Update() {


        if (Time.time > m_lifeTime) {

            switch (mDestroyMode) {

            case EntityDestroyMode.timedPool:
                PoolManager.Despawn(gameObject);

                break;

            case EntityDestroyMode.timedDestroy:

                Destroy(gameObject);

                break;

        }

    }
  }
}
