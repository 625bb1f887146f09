using UnityEngine;

/// <summary>
/// The human player. The owned copy reads ControlManager each frame; every copy joins
/// GameManager.AllPlayers.
/// </summary>
public class PlayerController : Character
{
    public static PlayerController instance;

    void Start()
    {
        if (photonView.isMine)
            instance = this;
        mNickname = photonView.owner.NickName; // PhotonNetwork.playerName on the owner
        GameManager.instance.AllPlayers.Add(this);

        base.Start();

        if (photonView.isMine)
        {
            // ZombieManager's receiver is private and takes the player, so it is sent by name.
            TOOLS.CallMethodOnAll("OnPlayerStart", this);
        }
    }

    void Update()
    {
        // Input goes in before base.Update, which hands the trigger to the weapon and reads the
        // animator floats back into m_InputHV.
        if (photonView.isMine && MyHp > 0)
        {
            ControlManager input = ControlManager.instance;
            m_InputTrigger = input.mTrigger;

            m_transform.rotation = Quaternion.Euler(0, CameraController.instance.mTransform.eulerAngles.y, 0);
            m_transform.position += m_transform.TransformDirection(new Vector3(input.mMoveAxis.x, 0, input.mMoveAxis.y)) * RunSpeed * Time.deltaTime;
            MyAnimator.SetFloat("Horizontal", input.mMoveAxis.x);
            MyAnimator.SetFloat("Vertical", input.mMoveAxis.y);

            if (input.mReload)
                GetCurrentWeapon().Reload();
        }

        base.Update();
    }

    public override void OnSpawned()
    {
        base.OnSpawned();

        if (photonView.isMine)
        {
            GAME.instance.SpectatedCharacter = this;
            CameraController.instance.OnSpawned(transform.eulerAngles);
        }
    }

    void OnDestroy()
    {
        if (GameManager.instance)
            GameManager.instance.AllPlayers.Remove(this);
    }
}
