/*
 * Hides one menu and shows another, optionally destroying every Card-tagged object first, and
 * stores in GlobalVals.gotoShopFromSelection whether the shop was opened from selection.
 */
using UnityEngine;

public class ShopAccessButton : MonoBehaviour {
    public bool DestroyAllCards;
	public GameObject menuToDisable;
	public GameObject menuToEnable;
    public bool isSelection;

	public void GotoMenu()
	{
		if (DestroyAllCards)
		{
			GameObject[] objects = (GameObject[])FindObjectsOfType(typeof(GameObject));

			foreach (GameObject go in objects)

				if (go.CompareTag("Card"))
					Destroy(go);
		}

        GlobalVals.gotoShopFromSelection = isSelection;
		menuToDisable.SetActive(false);
		menuToEnable.SetActive(true);
	}

}
