/*
 * Publishes itself through a static field when started and writes init-complete and
 * game-visibility callbacks to the Unity log.
 */
using UnityEngine;
using UnityEngine.UI;

public class FBmanager : MonoBehaviour
{
    /// <summary>
    /// Stays null until Start runs, and a later-started copy replaces it.
    /// </summary>
    public static FBmanager instance;
    
    void Start()
    {
        instance = this;
    }

    void OnInitComplete()
    {
        Debug.Log("OnInitComplete Called");
    }

    void OnHideUnity(bool isGameShown)
    {
        Debug.Log("Is game shown: " + isGameShown);
    }

    public void ShareGame()
    {

    }

    // Update is called once per frame
    void Update()
    {
        
    }
}
