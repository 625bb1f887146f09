using UnityEngine;
using System.Collections;
using System.Collections.Generic;
using System;
using UnityEngine.UI;
using Random = UnityEngine.Random;

/// <summary>
/// Character shop and selection screen with a 3D preview; instance holds the last one to run Awake.
/// </summary>
public class CharacterMenu : UiBase
{

    public static CharacterMenu instance;

    [Header("ui")]
    public Text uiName;
    public Text uiCost;
    public Text uiPrice;
    public GameObject uiSelected;           // only active if you are using it
    public GameObject uiLocked;             // only active if its locked
    public GameObject uiSelectButton;       // only active when its not locked
    public Transform CharacterPreview;
    public SlidingUi UiSlider;
    public AudioClip sfxBuy;

    GameObject currentPreview;

    RaycastHit m_rayHit;

    [Header("settings")]
    public bool CreateWeaponPreview = true;
    GameObject m_currentCharPreview;        //stores a reference to the char preview - this way we can destroy it later.
    ShopItem m_currentCharShopData;         //stores data about the current character
    int m_currentCharID = 0;

    public AnimationCurve CameraRotationCurve;
    public float CameraRotationDuration = 0.25f;

    void Awake()
    {
        instance = this;    
    }

    void Start()
    {
        // CurrChar defaults to 0 and indexes INVENTORY Characters, so it must stay inside that
        // array.
        m_currentCharID = PlayerPrefs.GetInt("CurrChar");
        CreatePreview(false);
    }
    
    public void NextItem()
    {
        // Wraps around; with 4 characters, Next from 3 goes to 0.
        m_currentCharID++;                                  //increase our id

        if (m_currentCharID >= INVENTORY.instance.Characters.Length)	//do we have more than this item?
            m_currentCharID = 0;                            //back to the first one

        CreatePreview();                                    //do the preview
    }

    public void PreviousItem()
    {
        // With 4 characters, Previous from 0 goes to 3.
        m_currentCharID--;                              //decrease our id

        if (m_currentCharID < 0)						//do we have less than this item?
            m_currentCharID = INVENTORY.instance.Characters.Length - 1;   // go to last item

        CreatePreview();                                //do the preview
    }

    public static ShopItem BeingPurchased;
    /// <summary>
    /// Does nothing when coins fall short. Ownership is a PlayerPrefs key named after the item's
    /// Name set to 1, so names must be unique.
    /// </summary>
    public void PurchaseWithCoins()
    {
        int coins = PlayerPrefs.GetInt("coins");

        if (coins >= m_currentCharShopData.Cost)            //having enough coins
        {
            coins -= m_currentCharShopData.Cost;        //less coins
            PlayerPrefs.SetInt("coins", coins);             //update coins

            PlayerPrefs.SetInt(m_currentCharShopData.Name, 1);          //set the item to bought

            PlayAudio(sfxBuy);
            CreatePreview();
        }
    }

    public void PurchaseWithCash()
    {
        // Kept in a static so code outside this menu can read which item the cash purchase is for.
        BeingPurchased = m_currentCharShopData;
        SE_Monetization_IAP.instance.Purchase(m_currentCharShopData.SKU);
    }

    public void SelectCharacter()                                           //select this character to wear ingame
    {
        // Saves the array index, while the selected marker compares CurrChar with ShopItem.ID, so
        // each character's ID must equal its index in Characters.
        PlayerPrefs.SetInt("CurrChar", m_currentCharID);            //save our choice
        UiSlider.SlideTo(UiSlider.HomePosition);
        CameraResetToHome();
    }

    public void CreatePreview(bool playTaunt = true)			        // see the char in 3d
    {
        // Outside the menus nothing is rebuilt, labels included.
        if (GAME.instance.CurrentState != GameState.Menus)              // dont go into this stuff unless you are at the menu
            return;

        // Only one preview character may exist at a time.
        if (m_currentCharPreview)			                            // do we already have a character in the preview box?
            Destroy(m_currentCharPreview);

        m_currentCharPreview = Instantiate(INVENTORY.instance.Characters[m_currentCharID], CharacterPreview.position, CharacterPreview.rotation);
        m_currentCharShopData = m_currentCharPreview.GetComponent<ShopItem>();                                                                      //Instanitate our char

        if (playTaunt)
            m_currentCharPreview.GetComponent<CharacterAvatar>().playVoice("taunt", true);

        if (CreateWeaponPreview)                                                                                                                    //should i show an example weapon?
        {
            int w = PlayerPrefs.GetInt("CurrWeap", 0);																                          //Get our weapon 
            GameObject tmpWeap = Instantiate(INVENTORY.instance.Weapons[w], Vector3.zero, Quaternion.identity);                          //Instanitate our weapon
            // The preview copy is for display only.
            Destroy(tmpWeap.GetComponent<ShopUiObject>());                                                                                          //we dont need this

            //attach the weapon to our hand
            tmpWeap.transform.SetParent(TOOLS.FindInChildren(m_currentCharPreview.transform, m_currentCharPreview.GetComponent<CharacterAvatar>().WeaponHandTransformName));
            // Copies the prefab's local transform so the weapon sits in the hand as the prefab is
            // authored.
            tmpWeap.transform.localPosition = INVENTORY.instance.Weapons[w].transform.localPosition;
            tmpWeap.transform.localRotation = INVENTORY.instance.Weapons[w].transform.localRotation;
            tmpWeap.transform.localScale = INVENTORY.instance.Weapons[w].transform.localScale;

            m_currentCharPreview.GetComponent<Animator>().SetInteger("WeapClass", tmpWeap.GetComponent<Weapon>().AnimationGroupID);               //Animation group
        }

        uiName.text = m_currentCharShopData.Name;                                           //Update the ui
        uiCost.text = m_currentCharShopData.Cost.ToString();
        // Find returns null when the store has no product with this SKU, so every character's SKU
        // must be in the store inventory.
        uiPrice.text = AndroidInAppPurchaseManager.Instance.Inventory.Products.Find(obj => obj.SKU == m_currentCharShopData.SKU).LocalizedPrice;

        //item bought or free?
        if (PlayerPrefs.GetInt(m_currentCharShopData.Name, 0) == 1
            || m_currentCharShopData.Cost == 0
            || GAME.instance.UnlockAll)
        {
            // Unlocked when bought, free, or when UnlockAll is on; Locked is recomputed on every
            // preview.
            m_currentCharShopData.Locked = false;
        }
        else
        {
            m_currentCharShopData.Locked = true;
        }

        //are we currently using this char?
        if (PlayerPrefs.GetInt("CurrChar", 0) == m_currentCharShopData.ID)
        {
            uiSelected.SetActive(true);
        }
        else
        {
            uiSelected.SetActive(false);
        }

        //if this char is locked, show the lock instead of the selection button
        if (m_currentCharShopData.Locked)
        {
            uiLocked.SetActive(true);                                   //show the lock
            uiSelectButton.SetActive(false);                            // hide the select button (UiGroup)
        }
        else
        {
            uiLocked.SetActive(false);                                  //hide the lock
            uiSelectButton.SetActive(true);                             //show the selection button (UiGroup)
        }
    }

	public void CameraResetToHome()
	{
		// Returns the preview to the saved choice, discarding whatever was being browsed.
		m_currentCharID = PlayerPrefs.GetInt("CurrChar", 0); //chage the id of the character we are previewing to the one we chose last time in the shop (options Class)
		CreatePreview();
		// Stops the running camera move so two coroutines never drive the rotation at once; any
		// other coroutine here stops too.
		StopAllCoroutines();
		StartCoroutine(MoveCamera(new Vector3(9.0f, 180.0f, 0)));
	}
	
	public void CameraLookAtCharacter()
	{
		StopAllCoroutines();
		StartCoroutine(MoveCamera(new Vector3(10.0f, 190.0f, 0.0f)));
	}

	IEnumerator MoveCamera(Vector3 eulers)
	{
		float perc = 0.0f;
		Vector3 last_cam_pos = Camera.main.transform.localEulerAngles;
		while (perc < CameraRotationDuration)
		{
            // Unscaled time keeps the camera moving even when timeScale is 0.
            perc += Time.unscaledDeltaTime;
			Camera.main.transform.localEulerAngles = Vector3.Lerp(last_cam_pos, eulers, CameraRotationCurve.Evaluate(perc / CameraRotationDuration));
			yield return null;
		}
	}

	/// <summary>
	/// Refreshes the price label once the store data changes, without a taunt.
	/// </summary>
	void OnUpdateStores()
	{
        CreatePreview(false);
	}
}
