using UnityEngine;

/// <summary>
/// This script should be attached to anything a bot needs to know about.
/// </summary>
public class BotItemOfInterest : Photon.MonoBehaviour
{
    public pickupType Class;
    public bool Active = true;

    /// <summary>
    /// Registers this item in BotsManager's shared list of map defence points.
    /// </summary>
    public void AddPoint_Defence()
    {
        BotsManager.MapDefencePoints.Add(this);
    }
}
