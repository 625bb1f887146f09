using UnityEngine;
using UnityEngine.UI;

public class RandomTip : MonoBehaviour {
	public Text tip;                //where the tip shows up
	public string[] Tips;           //an array of tips we want to show up.
	
	void Start()
	{
		// Tips needs at least one entry; int Range excludes Length.
		tip.text = Tips[UnityEngine.Random.Range(0, Tips.Length)];
	}
}
