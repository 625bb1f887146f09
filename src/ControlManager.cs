using UnityEngine;
using CnControls;

/// <summary>
/// Reads the player's input each frame. The multipliers and mAllow* flags gate it (the tutorial
/// turns them on one at a time).
/// </summary>
public class ControlManager : MonoBehaviour
{
    public static ControlManager instance;

    public float mLookMultiplier = 1f;
    public float mMoveMultiplier = 1f;
    public bool mAllowTrigger = true;
    public bool mAllowReloading = true;
    public bool mAllowJumping = true;
    public bool mAllowAiming = true;

    public Vector2 mMoveAxis;
    public Vector2 mLookAxis;
    public bool mTrigger;
    public bool mReload;

    void Awake()
    {
        if (instance == null)   // a second GAME object destroys itself
            instance = this;
    }

    void Update()
    {
        mMoveAxis = new Vector2(CnInputManager.GetAxis("Horizontal"), CnInputManager.GetAxis("Vertical")) * mMoveMultiplier;
        mLookAxis = new Vector2(CnInputManager.GetAxis("Mouse X"), CnInputManager.GetAxis("Mouse Y")) * mLookMultiplier;
        mTrigger = CnInputManager.GetButton("Fire1") && mAllowTrigger;
        mReload = CnInputManager.GetButtonDown("Reload") && mAllowReloading;
    }

    public Vector2 getLookAxis()
    {
        return mLookAxis;
    }
}
