using UnityEngine;
using UnityEngine.UI;

// The daily gift's coin reward: pays the coins and shows the amount.
public class CoinRewardPopup : MonoBehaviour
{
	public int CoinsAwarded;								// set right after Instantiate
	public Text CoinsText;

	void Start()
	{
		PlayerPrefs.SetInt("coins", PlayerPrefs.GetInt("coins", 0) + CoinsAwarded);
		CoinsText.text = CoinsAwarded.ToString();
	}
}
