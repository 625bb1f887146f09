using UnityEngine;
using System.Collections;
using UnityEngine.SocialPlatforms;
using UnityEngine.UI;
using Hashtable = ExitGames.Client.Photon.Hashtable;


public class MenuManager : UiBase {

	//instance
	public static MenuManager instance;
	
	//UI
	public GameObject uiSetup;				                        // the startup ui that logs us in, creates our name and sets it up.
	public GameObject uiHome;				                        // the home screen (this could be almost anything)
	public GameObject uiChooseMode;			                        // select a game mode (mp or sp)
    public GameObject uiChars;                                      // character selection screen
    public GameObject uiPrize;                                      // the prize screen
    public Text uiOnlineState;                                      // username / isConnected
	
	//Ui values
	public InputField fieldName;				                    // the username show under the game title in main menu
	
	void Awake()
	{
		// Singleton; the last MenuManager to run Awake wins.
		instance = this;

        // The setup and login UI is spawned on every Awake.
        Instantiate(uiSetup, Vector3.zero, Quaternion.identity);
	}    


    void Start()
    {
        
    }

    void OnApplicationPause(bool pause)
    {
        // Disconnects on both pause and resume, since the pause flag is not checked.
        if (PhotonNetwork.connected && Application.isPlaying)
        {
            PhotonNetwork.Disconnect();
        }
    }

    public virtual void Update()
    {

    }

    public void CloseAll()
    {
        uiChars.SetActive(false);
        uiHome.SetActive(false);
        uiPrize.SetActive(false);
    }

	public void GotoHome()
	{
        CloseAll();

        uiHome.SetActive(true);
	}

    public void GotoChars()
    {
        // From is chosen before CloseAll hides uiHome. Coming from home it slides in from below (y
        // -600), otherwise from above (y 600).
        uiChars.GetComponent<MoveTo>().From = uiHome.activeSelf ? new Vector3(0, -600, 0) : new Vector3(0, 600, 0);
        
        CloseAll();

        uiChars.SetActive(true);
    }

    public void GotoPrizes()
    {
        CloseAll();

        uiPrize.SetActive(true);
    }
    
	
	public void Play()
	{
        GAME.instance.Play();
	}
	
	public void CreateUi(GameObject go)
	{
        Instantiate(go);
    }
	
	public void ShowModeSelection()
	{
		CreateUi(uiChooseMode);                                             //Show selection
		
		ScreenIntermission.instance.Hide();                                 //make sure the loading screen is not showing.
	}

    //called by the username text field
	public void OnUsernameEdit(InputField field)
	{
        INFO.instance.ApplyCensor(field);
	}

    public void OnUsernameSubmit(InputField field)
    {
        // A rejected name is reverted to the cached uName.
        if (!USER.instance.SetUsername(field.text))
        {
            field.text = PlayerPrefs.GetString("uName");
            GAME.instance.ShowPopup("INVALID NAME.", "Your username is too short.");
        }
    }
	
    public void OnFailedToConnectToPhoton()
    {

    }

}
