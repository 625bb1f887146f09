using UnityEngine;
using System.Collections.Generic;
using UnityEngine.UI;
using System.Linq;

/// <summary>
/// Bare list to hold info about player
/// </summary>
public class PlayerList : MonoBehaviour
{
    /// <summary>
    /// Set only by PlayerListReal, which the clones read from.
    /// </summary>
    public static PlayerList instance;

    public GameObject EntryPrefab;

    public List<PlayerListEntry> Entries;

    public void Awake()
    {
    }

    // Use this for initialization
    public void Start()
    {
        // One entry per map player slot, so the entry indices match the slots.
        for (int i = 0; i < GAME.instance.CurrentMap.MaxPlayers; i++)
        {
            GameObject obj = Instantiate(EntryPrefab, transform);

            PlayerListEntry playerEntry = obj.GetComponent<PlayerListEntry>();
            Entries.Add(playerEntry);
        }
    }

    // Update is called once per frame
    public void Update() { }
}

/// <summary>
/// Clone local list and update informations acooridingly
/// </summary>
public class PlayerListClone : PlayerList
{

    void Start()
    {
        base.Start();
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        // Mirrors the real list entry by entry, so both lists must have the same number of
        // entries.
        for (int i = 0; i < PlayerList.instance.Entries.Count; i++)
        {
            Entries[i].Copy(PlayerList.instance.Entries[i]);
        }
    }
}

/// <summary>
/// Local Player list for keeping people's scores
/// </summary>
public class PlayerListReal : PlayerList
{
    void Awake()
    {
        instance = this;
    }

    void Start()
    {
        base.Start();
        InvokeRepeating("UpdateScoreSorting", 0, 0.1f);
    }

    // Update is called once per frame
    void Update()
    {
        base.Update();
        if (!PhotonNetwork.connected)
            return;

        // Slots beyond the current player count are hidden; the rest are bound in their sorted
        // order.
        for (int i = 0; i < GAME.instance.CurrentMap.MaxPlayers; i++)
        {

            if (GameManager.instance.AllPlayers.Count <= i)
            {
                Entries[i].gameObject.SetActive(false);
            }
            else
            {
                Entries[i].gameObject.SetActive(true);
                Entries[i].mPlayer = GameManager.instance.AllPlayers[i];
            }
        }
    }

    public void UpdateScoreSorting()
    {
        if (GameManager.instance == null || GameManager.instance.AllPlayers.Count == 0)
            return;

        // The list is resorted by kills ten times a second, which reorders the entries bound in
        // Update.
        GameManager.instance.AllPlayers = GameManager.instance.AllPlayers.OrderByDescending(x => x.mKills).ToList();
    }
}
