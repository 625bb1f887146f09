using UnityEngine;

// The characters and weapons a player can own; indexes are PlayerPrefs "CurrChar" and "CurrWeap".
public class INVENTORY : MonoBehaviour
{
	public static INVENTORY instance;

	public GameObject[] Characters;							// avatar prefabs (CharacterAvatar, ShopItem, Animator)
	public GameObject[] Weapons;							// weapon prefabs (Weapon, ShopUiObject)

	void Awake()
	{
		if (instance == null)								// a second GAME object destroys itself
			instance = this;
	}
}
