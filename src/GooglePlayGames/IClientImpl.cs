/*
 * Declares the per-platform hooks the Play Games client relies on: building a platform
 * configuration from the client configuration, creating a token client, loading player stats
 * through a native API client pointer with a status-and-stats callback, and placing popups by
 * gravity.
 */
using System;

using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;
using GooglePlayGames.Native;
using GooglePlayGames.Native.Cwrapper;
using GooglePlayGames.Native.PInvoke;

using UnityEngine.SocialPlatforms.Impl;
using UnityEngine.SocialPlatforms;
using UnityEngine;
using GooglePlayGames.BasicApi.Quests;

using Status = GooglePlayGames.Native.Cwrapper.CommonErrorStatus.AuthStatus;
using Types = GooglePlayGames.Native.Cwrapper.Types;


namespace GooglePlayGames
{
	/// <summary>
	/// Reports progress for an id asynchronously; the callback receives a boolean outcome.
	/// </summary>
	internal delegate void ReportProgress(string id, double progress, Action<bool> callback);
	
	internal interface IClientImpl
	{
		PlatformConfiguration CreatePlatformConfiguration(
			PlayGamesClientConfiguration clientConfig);
		
		TokenClient CreateTokenClient(bool reset);
		
		void GetPlayerStats(
			IntPtr apiClientPtr, Action<CommonStatusCodes, PlayerStats> callback);
		
		void SetGravityForPopups(IntPtr apiClient, Gravity gravity);
	}
}
