using UnityEngine;

public class SwitchMenu : MonoBehaviour {
    public bool DestroyAllCards;
	public GameObject menuToDisable;
	public GameObject menuToEnable;

	public void GotoMenu()
	{
		if (DestroyAllCards)
		{
			GameObject[] go = (GameObject[])FindObjectsOfType(typeof(GameObject));
			
			foreach (GameObject goy in go)
				
				if (goy.CompareTag("Card"))
					Destroy(goy);

		}

		menuToEnable.SetActive(true);
		menuToDisable.SetActive(false);
	}

}
