/*
 * Leaves the shop, optionally destroying every Card-tagged object, then reopens Selection or
 * Roster depending on the flag ShopAccessButton stored when the shop was opened.
 */
using UnityEngine;

public class ShopBackButton : MonoBehaviour {
    public bool DestroyAllCards;
	public GameObject menuToDisable;
	public GameObject Roster;
	public GameObject Selection;

	public void GotoMenu()
	{
		if (DestroyAllCards)
		{
			GameObject[] objects = (GameObject[])FindObjectsOfType(typeof(GameObject));
			
			foreach (GameObject go in objects)
				
				if (go.CompareTag("Card"))
					Destroy(go);
		}

		menuToDisable.SetActive(false);

        if (GlobalVals.gotoShopFromSelection)
            Selection.SetActive(true);
        else
            Roster.SetActive(true);
	}
}
