using System.Security.Cryptography;
using UnityEngine;
using Random = UnityEngine.Random;
using UnityEngine.UI;

public class GeneralLogin : UiBase
{
	[Header("Setup")]
	public bool Skip = false;										//this will log you in instantly
	public string[] CensoredWords;									//an array of words we don't want to allow for names.
	
	[Header("References")]
	public Text Info;						//UiText to show the player what they did wrong, or that they are connecting...
	public InputField mNameInputField;					//InputField reference
	public InputField mPasswordInputField;				//Password InputField reference
	
	void Awake()
	{
		mNameInputField.text = PlayerPrefs.GetString("uName", string.Empty);			//try to find a cached username
		
		if (mNameInputField.text == string.Empty)
		{
			// Int Range excludes the max, so names run Guest0 to Guest9998.
			mNameInputField.text = "Guest" + Random.Range(0, 9999);				//if there is no username, give a random one
		}
		else
		{
			// A cached name logs in at once and skips the checks in AttemptLogin.
			OnLoggedIn();														//if there is a username already, let it in.
		}
		
		Debug.Log(PlayerPrefs.GetString("uName", string.Empty));
	}
	
	void Start()
	{
		if (Skip)
		{
			AttemptLogin();
		}
	}
	
	public void CensorName(InputField field)				//losely used
	{
        INFO.instance.ApplyCensor(field);
	}
	
	void OnError(InputField field, string error)			//let the player know that they are doing it wrong
	{
		Info.text = error;													//post the error
	}
	
	/// <summary>
	/// On success OnLoggedIn is reached through TOOLS.CallMethodOnAll, not called directly.
	/// </summary>
	public void AttemptLogin()
	{
		Info.text = string.Empty;											//reset
		
		if (mNameInputField.text.Length < 3)								//check length of the user's name
		{
			OnError(mNameInputField, "Name too short.");
			return;
		}
		
		if (mNameInputField.text == string.Empty)
		{
			OnError(mNameInputField, "Please type a name.");
			return;
		}
		
		// The password is checked only when a password field is assigned.
		if (mPasswordInputField != null && mPasswordInputField.text.Length < 3)
		{
			OnError(mPasswordInputField, "Password too short.");
			return;
		}
		
		//made it this far, the player has entered a valid name.
		
		TOOLS.CallMethodOnAll("OnLoggedIn");
	}
	
	public void PlayAsGuest()
	{
		mNameInputField.text = "Guest" + Random.Range(0, 9999);
		
		AttemptLogin();
	}
	
	void OnLoggedIn()
	{
		PlayerPrefs.SetString("uName", mNameInputField.text);								//cache the username
		if (mPasswordInputField != null)
		{
			// A fresh 16-byte salt is made on each login. The stored value is base64 salt, a
			// colon, then base64 of a 32-byte PBKDF2-SHA256 key with 100000 iterations.
			byte[] salt = RandomNumberGenerator.GetBytes(16);								//cache a salted hash of the password, never the password itself
			PlayerPrefs.SetString("pWord", System.Convert.ToBase64String(salt) + ":" + System.Convert.ToBase64String(Rfc2898DeriveBytes.Pbkdf2(mPasswordInputField.text, salt, 100000, HashAlgorithmName.SHA256, 32)));
		}
		
		MenuManager.instance.fieldName.text = mNameInputField.text;							//update the title's text
		
		Info.text = string.Empty;															//clear the info
		
		// Removes the whole login object; the name survives in PlayerPrefs under uName.
		Destroy(gameObject);																//destroy the login, we dont need it anymore.
	}
}
