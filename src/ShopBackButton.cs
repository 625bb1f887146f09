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
			GameObject[] go = (GameObject[])FindObjectsOfType(typeof(GameObject));
			
			foreach (GameObject goy in go)
				
				if (goy.CompareTag("Card"))
					Destroy(goy);
		}

		menuToDisable.SetActive(false);

        if (GlobalVals.gotoShopFromSelection)
            Selection.SetActive(true);
        else
            Roster.SetActive(true);
	}
}
