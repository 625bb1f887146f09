using UnityEngine;
using UnityEngine.UI;

public class MenuGifting : MonoBehaviour
{
    public int MinCoinReward = 40;
    public int MaxCoinReward = 60;

	[Header("ui")]
	public Text Counter;                        //text label we will use to show reamining time on the reward


	[Header("references")]
	public Animator RewardAnimator;
	public GameObject uiFreeChar;
    public GameObject uiCountdown;
    public GameObject uiCoinReward;
    public GameObject uiWeaponReward;
    public GameObject uiCharacterReward;

    [Header("adjusatable")]
    public bool TestMode;

    private System.DateTime oldDate;
	private string RewardTimeStamp;
	private bool countdown_ended = false;

	void Start()
    {
		RewardTimeStamp = PlayerPrefs.GetString("RewardTimeStamp", string.Empty); //when should we reward this time?

		if (RewardTimeStamp == string.Empty)
        {
            // On first run the reward is due in 2 minutes, or at once in TestMode.
            SetRewardTime(TestMode ? 0 : 2);
		}
	}


	void Update()
	{
        if (countdown_ended)                //now its showing that your reward is ready!
            return;

		// The stamp is DateTime.ToBinary text; Start guarantees it is set before the first Update.
		long temp = System.Convert.ToInt64(RewardTimeStamp); //read our stamp
		
		System.DateTime oldDate = System.DateTime.FromBinary(temp); //... and turn it into a date

		//update ui label
		System.TimeSpan difference = oldDate.Subtract(System.DateTime.Now); //subtract from now

		if (difference.TotalSeconds <= 0) //if remainder is none, set as available
		{
            RewardAnimator.SetBool("Ready", true);
            uiCountdown.SetActive(false);
            uiFreeChar.SetActive(true);
            // Once ready, Update stops checking until Reward clears the flag.
            countdown_ended = true;
		}
		else
		{
			RewardAnimator.SetBool("Ready", false);
            uiCountdown.SetActive(true);
            uiFreeChar.SetActive(false);
            // Minutes are total, not wrapped, so 1 h 5 m 3 s shows 65:03.
            Counter.text = string.Format("{0:00}:{1:00}", (int)difference.TotalMinutes, difference.Seconds); //update the user
		}
	}

    void SetRewardTime(int minutes)         //set the next reward time
    {
        System.DateTime date = System.DateTime.Now;                                 //get current date
        date = date.AddMinutes(minutes);                                            //add # of minutes
        // ToBinary keeps the DateTimeKind, so the local time reads back unchanged.
        RewardTimeStamp = date.ToBinary().ToString();                               //cache the time as a string
        PlayerPrefs.SetString("RewardTimeStamp", RewardTimeStamp);                  //save to disk
        Debug.Log(date);
    }

	public void ClaimGift()                                                         //user clicks the reward button
	{
		Reward();
		RewardAnimator.SetBool("Ready", false);
	}



	void Reward()
	{
        
        // Restarts the countdown display for the next reward.
        countdown_ended = false;
        
        // Counts from 1: the first claim gives a weapon (next in 5 min), the second a character
        // (30 min), and later claims a random prize every 12 h.
        int claimedPrizes = PlayerPrefs.GetInt("claimed_prizes", 1);                             //have we already claimed a prize - this is 1 and incremented to put the amount of PRIZES *STILL* to be claimed

        //the player should win: 1. a weapon, 2. a character 3. then a random item
        
        if (claimedPrizes == 1)                 // free weapon!
        {
            SetRewardTime(TestMode ? 0 : 5);   
            MenuManager.instance.CreateUi(uiWeaponReward);
        }
        else if (claimedPrizes == 2)            // free character!
        {
            SetRewardTime(TestMode ? 0 : 30);   
            MenuManager.instance.CreateUi(uiCharacterReward);
        }
        else
        {
            SetRewardTime(TestMode ? 0 : 720);   //twelve hours
            // Range gives 0..99 and only 26..99 pass, so coins come 74 times in 100.
            if (Random.Range(0, 100) > 25)      //75% chance for coins
            {
                GameObject go = Instantiate(uiCoinReward);              //show item reward
                // Max is exclusive, so the defaults give 40 to 59 coins.
                go.GetComponent<CoinRewardPopup>().CoinsAwarded = Random.Range(MinCoinReward, MaxCoinReward); //set the amount
            }
            else
            {
                // 0..50 is 51 of 100 values, so a weapon comes slightly more often than a
                // character.
                MenuManager.instance.CreateUi(Random.Range(0, 100) <= 50 ? uiWeaponReward : uiCharacterReward); //mix of weapon/character
            }
        }
		
		claimedPrizes++;
		
		PlayerPrefs.SetInt("claimed_prizes", claimedPrizes);			    //CACCCCHHHHEEE
	}

}
