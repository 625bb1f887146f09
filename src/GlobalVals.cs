using System.Collections.Generic;
using UnityEngine;

// Values shared across scripts and scenes.
public static class GlobalVals
{
	public static List<aimAssist_target> aimAssist_potentialTargets = new List<aimAssist_target>();
	public static Transform CamTrans;
	public static bool gotoShopFromSelection;				// the shop's back button returns to the selection screen
	public static int SurvivalMode_CurrentMonsters;			// living monsters in survival
}
