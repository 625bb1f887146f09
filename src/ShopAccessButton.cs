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
			GameObject[] go = (GameObject[])FindObjectsOfType(typeof(GameObject));

			foreach (GameObject goy in go)

				if (goy.CompareTag("Card"))
					Destroy(goy);
		}

        GlobalVals.gotoShopFromSelection = isSelection;
		menuToDisable.SetActive(false);
		menuToEnable.SetActive(true);
	}

}
