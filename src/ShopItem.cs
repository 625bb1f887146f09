using UnityEngine;

public class ShopItem : MonoBehaviour {
    /// <summary>
    /// CharacterMenu compares this with the saved CurrChar index, so for characters it must equal
    /// the inventory position.
    /// </summary>
    public int ID;                          // must be unique!
    public int Cost;        // 0 - Free
    public int Priority = 50;               // the lowest this is, the higher priority we are
    public string Name;
    public string SKU;
    [HideInInspector]
    public bool Locked;
    public inventoryType Type;              // this is used for TOTAL GameMode weapons menu
    public bool HideFromShop;               // just because you have this set to true doesnt mean you dont have the weapon.
	
	// Update is called once per frame
	void Update () {
	
	}
}
