/// <summary>
/// What DecalManager places for a weapon's hits.
/// </summary>
[System.Serializable]
public class DecalInfo
{
    public string DecalPrefabName;                  //PoolManager name
}
