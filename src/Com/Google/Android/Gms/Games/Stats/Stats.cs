using Com.Google.Android.Gms.Games;
using Com.Google.Android.Gms.Common.Api;
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
	/// <summary>
	/// Provides access to player's stats, including ratings relevant to
	/// matchmaking to provide fair play.
	/// For each application's player, there are two ratings returned:
	/// churn probability, and spend probability, which can then be
	/// used by an application to determine how best to match this player up
	/// against similarly skilled players, for example.
	/// For best results, the game server should cache the returned ratings
	/// and update ratings only when a new game session is started.
	/// </summary>
	public interface Stats
	{
		/// <summary>
		/// Asynchronously load player stats for the currently signed-in
		/// player.
		/// </summary>
		/// <param name="forceReload">
		/// If set to <c>true</c> force reload.
		/// </param>
		PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(GoogleApiClient ApiClient, bool forceReload);
	}
}
