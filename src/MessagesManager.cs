using UnityEngine;

// Hands kill messages on to the scene's kill logs.
public class MessagesManager : MonoBehaviour
{
	public static MessagesManager instance;

	void Awake()
	{
		if (instance == null)
			instance = this;
	}

	public void UpdateLocalLog(string msg, int score)
	{
		if (LocalKillLog.instance != null)					// not every scene has the logs
			LocalKillLog.instance.AddLog(msg, score);
	}

	public void UpdateRemoteLog(string msg)
	{
		if (RemoteKillLog.instance != null)
			RemoteKillLog.instance.AddLog(msg);
	}
}
