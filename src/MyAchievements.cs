/*
 * Holds achievement identifiers as public const strings in a static class, for other code to use
 * by name.
 */
using UnityEngine;

public static class myAchievements{
	
	/// <summary>
	/// Const values are compiled into every caller, so any assembly that uses one must be rebuilt
	/// after the value changes.
	/// </summary>
	public const string achievement_bike_keeper            = "YOUR_ACHIEVEMENT_ID_BIKE_KEEPER";
	public const string achievement_big_shot                = "YOUR_ACHIEVEMENT_ID_BIG_SHOT";
	public const string achievement_marvellous_males        = "YOUR_ACHIEVEMENT_ID_MARVELLOUS_MALES";
	public const string achievement_racing_champ            = "YOUR_ACHIEVEMENT_ID_RACING_CHAMP";
	public const string achievement_like_the_wind           = "YOUR_ACHIEVEMENT_ID_LIKE_THE_WIND";
	public const string achievement_get_set_go              = "YOUR_ACHIEVEMENT_ID_GET_SET_GO";
	public const string achievement_fly_high                = "YOUR_ACHIEVEMENT_ID_FLY_HIGH";
	public const string achievement_kaching                 = "YOUR_ACHIEVEMENT_ID_KACHING";
	public const string achievement_expert_rider            = "YOUR_ACHIEVEMENT_ID_EXPERT_RIDER";
	public const string achievement_street_champ            = "YOUR_ACHIEVEMENT_ID_STREET_CHAMP";
	
}
