using UnityEngine;
using UnityEngine.UI;

public class DisplayCoins : MonoBehaviour {

	private Text textCoins;

	// Use this for initialization
	void Start () 
    {
		textCoins = GetComponent<Text> ();
	}
	
	// Update is called once per frame
	void Update () 
    {
        // Reads PlayerPrefs every frame, so any coin change shows at once.
        textCoins.text = PlayerPrefs.GetInt("coins", 0).ToString(); //get coins from our prefs
	}
}
