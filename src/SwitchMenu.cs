/*
 * Shows one menu and hides another, first destroying every Card-tagged object when DestroyAllCards
 * is set.
 */
using UnityEngine;

public class SwitchMenu : MonoBehaviour {
    public bool DestroyAllCards;
	public GameObject menuToDisable;
	public GameObject menuToEnable;

	public void GotoMenu()
	{
		if (DestroyAllCards)
		{
			GameObject[] objects = (GameObject[])FindObjectsOfType(typeof(GameObject));
			
			foreach (GameObject go in objects)
				
				if (go.CompareTag("Card"))
					Destroy(go);

		}

		menuToEnable.SetActive(true);
		menuToDisable.SetActive(false);
	}

}
