/*
 * Keeps child rigidbodies kinematic with their colliders off while alive, then on death hands the
 * body from the animator to physics as a ragdoll pushed away from the last attacker.
 */
using UnityEngine;

public class RagdollOnDeath : MonoBehaviour
{
    private Rigidbody[] m_ragdollBodies;
    private Character m_character;
    public bool DestroyColliderOnDeath = true;
    public float CorpseLifetime = 10.0f;

    void Start()
    {
        // Each body found here is expected to have a Collider beside it.
        m_ragdollBodies = GetComponentsInChildren<Rigidbody>();
        m_character = GetComponentInParent<Character>();

        //Set bodies to kinematic & disable colliders
        for (int i = 0; i < m_ragdollBodies.Length; i++)
        {
            m_ragdollBodies[i].isKinematic = true;
            m_ragdollBodies[i].GetComponent<Collider>().enabled = false;
        }
    }

    void OnDeath()
    {
        if (DestroyColliderOnDeath)
        {
            Destroy(GetComponent<Collider>());
        }

        //Transform -> detach from parent, destroy
        transform.parent = null;
        // Detaching first means the corpse is not moved or destroyed along with its former parent.
        Destroy(gameObject, CorpseLifetime);

        //Animator
        GetComponent<Animator>().enabled = false;

        //Ragdoll
        for (int i = 0; i < m_ragdollBodies.Length; i++)
        {
            // VelocityChange ignores mass, so each body gets a speed equal to the attacker
            // weapon's PhysicalForce along the direction from attacker to corpse.
            m_ragdollBodies[i].isKinematic = false;
            m_ragdollBodies[i].GetComponent<Collider>().enabled = true;

            //Push the corpse away from the attacker.
            if (m_character.MyLastAttacker  != null)
                m_ragdollBodies[i].AddForce((transform.position - m_character.MyLastAttacker.MyTransform.position).normalized * m_character.MyLastAttacker.GetComponent<Character>().GetCurrentWeapon().PhysicalForce , ForceMode.VelocityChange);
        }
    }
}
