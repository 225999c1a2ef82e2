/*
 * Holds achievement thresholds and one lazily created shared instance. Its unlock reports 100
 * percent progress for an id through the platform's Social API, and only when the local user is
 * signed in; otherwise it does nothing and the callback ignores the result.
 */
using UnityEngine;

public class AchievementClass {

	public const int	KRAEPELIN_SOLVER_SCORE = 50,
						KRAEPELIN_ADDICT_SCORE = 100,
						KRAEPELIN_GENIUS_SCORE = 250,
						KRAEPELIN_MAGICIAN_SCORE = 500;

	public const int	COMBO_UNSTOPPABLE = 10,
						COMBO_COLD_BLOODED = 20,
						COMBO_WOMBO_COMBO = 30;

	public const int	PU_MANIAC = 3,
						PU_GOOD_AMUNITION = 5,
						PU_I_AM_BATMAN = 10;

	/// <summary>
	/// Power-up levels as held in Settings.PU_percentage (0..4); every power-up must reach the level.
	/// </summary>
	public const int	LV_PU_POWER_SEEKER = 2,
						LV_PU_POWER_ADICT = 3,
						LV_PU_MASTER_POWER = 4;

	public const int TOTAL_ACHIEVEMENT = 13;

	public static AchievementClass inst;

	/// <summary>
	/// Created on first call; setting inst to null, as Session does, makes the next call build a
	/// new one.
	/// </summary>
	public static AchievementClass getInst(){
		if (inst == null) {
			inst = new AchievementClass ();
		}
		return inst;
	}

	public void unlock(string id){
		if (Social.localUser.authenticated) {
			Social.ReportProgress(id, 100.0, (bool success) => {});
		}
	}
}
