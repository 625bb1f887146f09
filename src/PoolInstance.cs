using UnityEngine;

/// <summary>
/// Placeholder for pooled objects; its empty Start and Update do nothing.
/// </summary>
public class PoolInstance : MonoBehaviour {

    // Start is called before the first frame update
    void Start()
    {
    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
