using UnityEngine;

/// <summary>
/// Placeholder for store items; nothing here runs any logic yet.
/// </summary>
public class StoreItem : MonoBehaviour {

    // Start is called before the first frame update
    void Start()
    {

    }

    // Update is called once per frame
    void Update () {
		
	}
}
