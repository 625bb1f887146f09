// The start: the engine can't run here, so this does its part. It builds the scenes (World), runs the frame
// loop, and makes the clicks a player would make, through the handlers the buttons call: login, Play, the
// survival mode, the map. It then plays the offline match for a while, holding the trigger, and exits.
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public static class Program
{
	static Dictionary<Character, float> m_reloads = new Dictionary<Character, float>();

	// The first live object of that type, or null.
	public static T Find<T>() where T : Object
	{
		T[] all = (T[])Object.FindObjectsOfType(typeof(T));
		return all.Length > 0 ? all[0] : null;
	}

	// The player turns the camera toward the nearest living enemy. After the frame, the reload clip's
	// "OnReloadComplete" event comes one second after the "Reload" trigger, as the engine would send it.
	static void Frame()
	{
		Transform cam = Camera.main ? Camera.main.transform : null;
		BotController target = null;
		if (cam && BotsManager.instance)
			foreach (BotController bot in BotsManager.instance.AllBOTS)
				if (bot.MyHp > 0 && (!target || Vector3.Distance(bot.MyTransform.position, cam.position) < Vector3.Distance(target.MyTransform.position, cam.position)))
					target = bot;
		Vector3 aim = target ? Quaternion.LookRotation(target.MyTransform.position + Vector3.up - cam.position).eulerAngles : Vector3.zero;
		EngineHost.SetAxis("Mouse X", target ? Mathf.Clamp(Mathf.DeltaAngle(cam.eulerAngles.y, aim.y) / 10, -1, 1) : 0);
		EngineHost.SetAxis("Mouse Y", target ? -Mathf.Clamp(Mathf.DeltaAngle(cam.eulerAngles.x, aim.x) / 10, -1, 1) : 0);
		EngineHost.Frame();
		foreach (Character c in (Character[])Object.FindObjectsOfType(typeof(Character)))
		{
			if (c.MyAnimator && c.MyAnimator.GetBool("Reload"))
			{
				c.MyAnimator.ResetTrigger("Reload");
				m_reloads[c] = Time.time + 1;
			}
			if (m_reloads.ContainsKey(c) && Time.time >= m_reloads[c])
			{
				m_reloads.Remove(c);
				c.SendMessage("OnReloadComplete");
			}
		}
	}

	public static int Main()
	{
		EngineHost.Reset();
		World.Load();
		SceneManager.LoadScene("Menu");
		Frame();

		Find<GeneralLogin>().AttemptLogin();
		Debug.Log("Logged in as " + MenuManager.instance.fieldName.text);
		MenuManager.instance.Play();
		Frame();

		MenuChooseMode chooser = Find<MenuChooseMode>();
		foreach (GameTypeButton button in chooser.GetComponentsInChildren<GameTypeButton>())
			if (button.Type == GameType.Survival)
				chooser.ChooseMode(button);
		Debug.Log("Mode: " + GAME.instance.CurrentMode.Type);
		Frame();
		MapButton map = chooser.GetComponentInChildren<MapButton>();
		Debug.Log("Map: " + map.refMapName.text + " - " + map.refPlayerCount.text);
		chooser.GetComponentInChildren<MenuChooseMap>().ChooseMap(map);
		while (!PlayerController.instance)
			Frame();

		PlayerController player = PlayerController.instance;
		Debug.Log("Match on " + SceneManager.GetActiveScene().name + ": " + player.MyNickname + " spawned with " + player.MyHp + " HP");
		EngineHost.SetButton("Fire1", true);
		for (int second = 1; second <= 40; second++)
		{
			for (int i = 0; i < 60; i++)
				Frame();
			SurvivalManager waves = SurvivalManager.instance;
			Debug.Log(string.Format("{0,2}s wave {1}: {2} enemies left, {3} alive | player HP {4}, kills {5}, score {6}",
				second, waves.CurrentWave + 1, waves.WaveRemainingEnemies, BotsManager.instance.AllBOTS.Count, player.MyHp, player.mKills, player.mScore));
		}
		Debug.Log("Done.");
		return 0;
	}
}
