/*
 * Stores particlesScale in oldScale when it starts; also runs in edit mode.
 */
using UnityEngine;

[ExecuteInEditMode]
public class ParticleSystemScaler : MonoBehaviour
{
    public float particlesScale = 1f;

    private float oldScale;

    private void Start()
    {
        this.oldScale = this.particlesScale;
    }

    private void Update()
    {
    }
}
