using Com.Google.Android.Gms.Common.Api;
using UnityEngine;

namespace Com.Google.Android.Gms.Games.Stats
{
    /// <summary>
    /// Result delivered when loading player stats.
    /// </summary>
    public interface Stats_LoadPlayerStatsResult : Result
    {
		/// <summary>
		/// Returns all PlayerStats associated with this instance of
		/// PlayerStatsResult. This will include this player's stats as well as
		/// any stats loaded from this client's social graph. Developers should
		/// call getStatus, and be prepared to handle the non-success statuses
		/// STATUS_INTERNAL_ERROR, STATUS_CLIENT_RECONNECT_REQUIRED, and
		/// STATUS_NETWORK_ERROR_OPERATION_FAILED.
		/// If there was any error that resulted in no stats being loaded
		/// (internal error, network error, etc), this will be null.
		/// </summary>
		/// <returns>
		/// The PlayerStats instance associated with this result, or null.
		/// </returns>
        PlayerStats getPlayerStats();
    }
}
