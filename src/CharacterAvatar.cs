using UnityEngine;
using System.Collections.Generic;

[System.Serializable]
public class AvatarVoice                                    //a custom structure that we can tweak. See? how awesome is that?
{
    public string Name;                                     //a string that we will use to call a voice in the code. ie; TakeDamage, Die, Attack... whatever you want.
    public AudioClip[] Clips;                               //an array of sounds that might be heard. Will pick one at random.
    /// <summary>
    /// A voice is skipped when a roll in 0..1 exceeds this value, so 0.2 plays about one call in
    /// five; forced calls ignore it.
    /// </summary>
    public float PlayChance = 0.2f;                         //how likely will that sound be heard so that players don't get annoyed? 
}

public class CharacterAvatar : MonoBehaviour {

	//Scripting
	[HideInInspector]
	public int SelectionIndex;									//if this character is being used for selection screen

    [Header("Characteristics")] 
	public string CharacterName;                                //string that we will show in a UiText
	public List<AvatarVoice> sfxVoices;                         //sounds.
	
	//Team
	public Team MyTeam;
    
    [Header("Bot Player")]
    //BotsManager
    public bool ForceHunt = false;                               //if this unit can be used in free for all, it may need to be forced into hunting players (no defence)
    public bool StationaryWhenAttacking = false;                // if this is set to true, the bot will not move when it is attackin and prefer to stay in one spot like an unprepared noob
    public bool AllowWandering;                                 // allow this bot to wander around in DEFENCE mode
    public LayerMask WalkableLayers;                            // which layers can this character walk on...
    
    [Header("Enemy")]
    public bool RandomlyMirror;                             // should we call the mirrorcharacter function each time a weapon pickup is changed
    
    [Header("Setup")]
    public bool PresetWeapon = false;					        // If this character is to be given a predefined weapon and not one of the player's choice.

	private Character m_owner;									//reference to our Character (core script) component
	private AudioSource m_audio;								//reference to our AudioSource. make sure you have one!
	private Renderer[] m_renderers;

	//Behaviors properties
	public float TagVerticalOffset = 0.25f;					//Offset for the UI tag. should be placed above head, but this allows for some adjustment.
	public int MaxHP  = 100;										//max health of this character
	public float WalkSpeed = 2.5f;							    //how fast this character will walk
	public float RunSpeed = 5.0f;								//how fast this character will run
    public float SprintSpeed = 6.5f;							//how fast this character will sprint
	public int mPainThreshold = 25;							    //how much damage needs to be taken before the character will play a pain sound
	
	//BotAi properties
	public float WeaponInaccuracy = 1.0f;						//how inaccurate this enemy is, the higher the number, the more inaccurate
	
    //Wandering
    public Vector2 WanderUpdateRate = new Vector2(3, 5);      //how often to change direction
    public float WanderRange = 1.0f;                          //how far will it walk
    
    //Strafing
    public Vector2 StrafingUpdateRate = new Vector2(4, 8);   //how often will it change speed and direction strafing while engaging

    //Engage
    public float EngageRange = 50.0f;						//how close should it get while attacking
    public float m_AggroDuration = 1.0f;
    public float MinimumAttackRange = 10.0f;				    //should it attack while it gets to this distance?
    public Vector2 AttackDelayRange = new Vector2(1, 3);    //the min and max times it will pause while attacking
    public Vector2 AttackDurationRange = new Vector2(0.5f, 1.5f);    //the min and max times it will pause while attacking
    
    //Find
    public float DetectionRange = 250.0F;				    //how far can this AI see

    //Model properties
    public string WeaponHandTransformName =  "RightHand";    //transform to parent the weapon to.
    public string CameraLookAtTransformName = "Neck";        //transform to rotate on while firing.
    public string SpineRotationTransformName = "Spine";      //transform to rotate on while firing.
    public string UiTagTransformName = "Head";               //transform to parent the ui tag to.

	// Use this for initialization
	void Awake () 
	{
		m_audio = GetComponent<AudioSource>();
	}
	
	/// <summary>
	/// Update and OnAnimatorIK do nothing until this sets an owner; renderers are cached even when
	/// owner is null.
	/// </summary>
	public void Setup(Character owner)
	{
		m_renderers = GetComponentsInChildren<Renderer>();			//find renderers so we can change their properties.	
		m_owner = owner;
		
		if (!m_owner)
			return;
		
		m_owner.MaxHP = MaxHP;
		// Starting from MaxHP means any drop seen on the first Update counts as damage.
		m_lastHp = MaxHP;
		m_owner.MyTeam = MyTeam;
	}
	
	public Transform GetTagPoint()
	{
		return TOOLS.FindInChildren(transform, UiTagTransformName);
	}

    bool m_last_isSniping;
    float m_lastHp;                                                     //the hp we had in the last frame
    float m_painCounter = 0;                                            //when to play the pain sound

	void Update()
	{

		if (!m_owner)                                                   //do nothing if we don't have our owner script
			return;
		
		//take damage sound
		if (m_lastHp != m_owner.MyHp)                                   //when our hp changes we can call this code
		{
			if (m_owner.MyHp < m_lastHp)    //when the new hp is lower than the last
			{
			    // Damage accumulates across hits. With threshold 25, three hits of 10 play the
			    // voice on the third (30 > 25); a single hit of exactly 25 does not.
			    m_painCounter += m_lastHp - m_owner.MyHp;

				if (m_painCounter > mPainThreshold)                     //play a sound if the player has lost over X amount of health
				{
					playVoice("pain");
				    m_painCounter = 0.0f;
				}
			}
			else
			{

			}
		    // Healing only moves the baseline up; it never lowers the accumulated pain count.
		    m_lastHp = m_owner.MyHp;                                    //update lastHp
		}

	    // Renderers are toggled only when the sniping state changes, not every frame.
	    if (m_last_isSniping != m_owner.GetCurrentWeapon().mIsSniping)
	    {
	        if (m_owner.GetCurrentWeapon().mIsSniping)
	        {
	            setVisibility(false);
	        }
	        else
	        {
	            setVisibility(true);
            }

	        m_last_isSniping = m_owner.GetCurrentWeapon().mIsSniping;
        }
    }
    
    
	
   

	//hide renderer when you sniping
	public void setVisibility(bool state)
	{
		// Only the renderers found in Setup are affected; children added later keep their state.
		for (int i = 0; i < m_renderers.Length; i++)
        {
			m_renderers[i].enabled = state;
		}
	}
	

	//play a sound that is in sfxVoices by name. note: like Resources, if a sound is not found, nothing will play.
	public void playVoice(string name)
	{
		playVoice(name, false);
	}

    public void playVoice(string name, bool force)
    {
        // Find returns null when no voice has this name, and then nothing plays.
        AvatarVoice voice = sfxVoices.Find(obj => obj.Name == name);             //create a reference to the AvatarVoice structure matching param name

        if (voice != null && Random.Range(0.0f, 1.0f) > voice.PlayChance && !force)
            return;

        // A voice with an empty Clips array plays nothing.
        if (voice != null && voice.Clips.Length > 0)                                        //if we have found he sound matching name
        {
            // A disabled AudioSource does not play, so it is enabled first.
            m_audio.enabled = true;
            m_audio.clip = voice.Clips[Random.Range(0, voice.Clips.Length)];
            m_audio.Play();
        }
    }

    /// <summary>
    /// Not forced, so the death voice is still subject to PlayChance.
    /// </summary>
    void OnDeath()
    {   
        playVoice("die");
    }

	void OnAnimatorIK()
	{
        if (m_owner)
        {
	        // Runs only when the Animator layer has the IK pass enabled; full weights turn body,
	        // head and eyes toward the crosshair.
	        m_owner.MyAnimator.SetLookAtWeight(1.0f, 1.0f, 1.0f, 1.0f, 1.0f);
	        m_owner.MyAnimator.SetLookAtPosition(m_owner.CrosshairPosition);
        }
    }

}
