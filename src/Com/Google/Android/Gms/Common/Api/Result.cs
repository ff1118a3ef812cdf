/*
 * Declares the result contract for asynchronous Play services calls: every result exposes a
 * status, the player-stats result also exposes PlayerStats, and a callback receives a typed result
 * through onResult.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;

namespace Com.Google.Android.Gms.Common.Api
{
	public interface Result
	{
		Status getStatus();
	}
}

namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats
	{
        Com.Google.Android.Gms.Common.Api.PendingResult<Stats_LoadPlayerStatsResultObject> loadPlayerStats(Com.Google.Android.Gms.Common.Api.GoogleApiClient arg_GoogleApiClient_1, bool arg_bool_2);
	}

	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
		PlayerStats getPlayerStats();
	}
}

namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// The constraint limits callbacks to Result types, so onResult can always read a status.
	/// </summary>
	public interface ResultCallback<R> where R : Result
	{
		void onResult(R arg_Result_1);
	}
}
