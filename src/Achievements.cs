/*
 * Maps game progress counts onto named achievement unlocks through the game service manager's
 * shared instance. Each static method compares its count against fixed thresholds and requests
 * every achievement whose threshold the count reaches. One call can therefore request several
 * unlocks, and repeated calls request the same ones again. ShowGCUI only opens the service's
 * achievement screen.
 */
using UnityEngine;

public class Achievements : MonoBehaviour {

	public static void ShowGCUI(){
		UM_GameServiceManager.instance.ShowAchievementsUI();
	}

	/// <summary>
	/// Thresholds are cumulative: id 22 requests BeatTut and BeatMid but not BeatAll, and any id
	/// below 6 requests nothing.
	/// </summary>
	public static void TryUnlockLevel(int id){
		if (id >= 6)
			UM_GameServiceManager.instance.UnlockAchievement("BeatTut");
		if (id >= 22)
			UM_GameServiceManager.instance.UnlockAchievement("BeatMid");
		if (id >= 41)
			UM_GameServiceManager.instance.UnlockAchievement("BeatAll");
	}

	public static void TryUnlockNoDeath(int num){
		if(num >= 5)
			UM_GameServiceManager.instance.UnlockAchievement("NoDeath5");
		if(num >= 10)
			UM_GameServiceManager.instance.UnlockAchievement("NoDeath10");
		if(num >= 15)
			UM_GameServiceManager.instance.UnlockAchievement("NoDeath15");
		if(num >= 20)
			UM_GameServiceManager.instance.UnlockAchievement("NoDeath20");
		if(num >= 30)
			UM_GameServiceManager.instance.UnlockAchievement("NoDeath30");
		if(num >= 42)
			UM_GameServiceManager.instance.UnlockAchievement("NoDeathAll");
	}

	/// <summary>
	/// Save1 is requested on every call regardless of num, even zero or negative; num 10 adds
	/// Save10.
	/// </summary>
	public static void TryUnlockSaveMap(int num){
		UM_GameServiceManager.instance.UnlockAchievement("Save1");
		if (num >= 10) {
			UM_GameServiceManager.instance.UnlockAchievement("Save10");
		}
		if (num >= 50) {
			UM_GameServiceManager.instance.UnlockAchievement ("Save50");
		}
	}

	public static void TryUnlockDeaths(int num){
		if (num >= 50) {
			UM_GameServiceManager.instance.UnlockAchievement("Die50");
		}
		if (num >= 100) {
			UM_GameServiceManager.instance.UnlockAchievement("Die100");
		}
		if (num >= 500) {
			UM_GameServiceManager.instance.UnlockAchievement("Die500");
		}
		if (num >= 1000) {
			UM_GameServiceManager.instance.UnlockAchievement("Die1000");
		}
	}

	public static void TryUnlockTutDeath(){
		UM_GameServiceManager.instance.UnlockAchievement("DieKillTut");
	}

	/// <summary>
	/// Rate1 needs no threshold either; num 60 requests Rate1, Rate10 and Rate50.
	/// </summary>
	public static void TryUnlockRateCustom(int num){
		UM_GameServiceManager.instance.UnlockAchievement("Rate1");
		if (num >= 10)
			UM_GameServiceManager.instance.UnlockAchievement ("Rate10");
		if (num >= 50)
			UM_GameServiceManager.instance.UnlockAchievement ("Rate50");
		if (num >= 100)
			UM_GameServiceManager.instance.UnlockAchievement ("Rate100");
		if (num >= 500)
			UM_GameServiceManager.instance.UnlockAchievement ("Rate500");
	}

	public static void TryUnlockPublish(){
		UM_GameServiceManager.instance.UnlockAchievement("PublishMap");
	}
}
