using UnityEngine;

public class NavMeshPathway : MonoBehaviour
{   
    // Start is called before the first frame update
    void Start()
    {
        // Removes only the Renderer, so the marker becomes invisible while the object itself
        // stays.
        Destroy(gameObject.GetComponent<Renderer>());
    } 
}
