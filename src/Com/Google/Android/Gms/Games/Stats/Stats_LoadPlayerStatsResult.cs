/*
 * Result subtype that also exposes loaded player stats through getPlayerStats.
 */
using UnityEngine;
namespace Com.Google.Android.Gms.Games.Stats
{
	public interface Stats_LoadPlayerStatsResult : Com.Google.Android.Gms.Common.Api.Result
	{
	
		global::Com.Google.Android.Gms.Games.PlayerStats getPlayerStats();
	}
}
