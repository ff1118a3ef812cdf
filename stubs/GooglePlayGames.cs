// Stand-in for Google Play Games (GooglePlayGames..., Com.Google.Android.Gms...): bare declarations of the types the
// SDK fragments in src/ name, plus a sign-in of one local player and saved games kept in files under persistentDataPath.
using System;
using System.IO;
using UnityEngine;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames
{
    public interface TokenClient
    {
    }

    /// <summary>Signs in a local player at once; saved games go to files of that player.</summary>
    public class PlayGamesPlatform
    {
        private static readonly PlayGamesPlatform mInstance = new PlayGamesPlatform();

        private bool bAuthenticated;

        public static PlayGamesPlatform Instance
        {
            get { return mInstance; }
        }

        public SavedGameClient SavedGame { get; } = new SavedGameClient();

        /// <summary>
        /// Unlike Play Games, which signs in through its service and can report failure, this stub
        /// marks the player signed in and always reports true at once.
        /// </summary>
        public void Authenticate(Action<bool> callback)
        {
            bAuthenticated = true;
            callback?.Invoke(true);
        }

        public bool IsAuthenticated()
        {
            return bAuthenticated;
        }

        public void SignOut()
        {
            bAuthenticated = false;
        }
    }
}

namespace GooglePlayGames.BasicApi
{
    public class PlayGamesClientConfiguration
    {
    }

    public class PlayerStats
    {
    }

    public enum CommonStatusCodes
    {
    }

    public enum ResponseStatus
    {
    }
}

namespace GooglePlayGames.BasicApi.Events
{
    public interface IEvent
    {
    }
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public class Invitation
    {
    }

    public class TurnBasedMatch
    {
    }
}

namespace GooglePlayGames.BasicApi.Quests
{
    public interface IQuest
    {
    }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError,
    }

    public class SavedGameMetadata
    {
        public SavedGameMetadata(string filename)
        {
            Filename = filename;
        }

        public string Filename { get; }
    }

    /// <summary>Named snapshots kept as files in persistentDataPath/SavedGames; every call answers at once.</summary>
    public class SavedGameClient
    {
        /// <summary>
        /// Opening here only wraps the name in metadata and looks nothing up, whereas Play Games
        /// opens the snapshot on its service.
        /// </summary>
        public void Open(string filename, Action<SavedGameRequestStatus, SavedGameMetadata> callback)
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            callback(SavedGameRequestStatus.Success, new SavedGameMetadata(filename));
        }

        public void Write(SavedGameMetadata game, byte[] data, Action<SavedGameRequestStatus> callback)
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                callback(SavedGameRequestStatus.AuthenticationError);
                return;
            }
            string path = GetPath(game);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            // The data goes to a local file and replaces any earlier content, rather than going to
            // Play Games' cloud storage.
            File.WriteAllBytes(path, data);
            callback(SavedGameRequestStatus.Success);
        }

        /// <summary>A snapshot never written reads as no bytes.</summary>
        public void Read(SavedGameMetadata game, Action<SavedGameRequestStatus, byte[]> callback)
        {
            if (!PlayGamesPlatform.Instance.IsAuthenticated())
            {
                callback(SavedGameRequestStatus.AuthenticationError, null);
                return;
            }
            string path = GetPath(game);
            callback(SavedGameRequestStatus.Success, File.Exists(path) ? File.ReadAllBytes(path) : new byte[0]);
        }

        private static string GetPath(SavedGameMetadata game)
        {
            return Path.Combine(Application.persistentDataPath, "SavedGames", game.Filename);
        }
    }
}

namespace GooglePlayGames.OurUtils
{
    public static class Logger
    {
    }
}

namespace GooglePlayGames.Native
{
    public interface PlatformConfiguration
    {
    }
}

namespace GooglePlayGames.Native.Cwrapper
{
    public static class CommonErrorStatus
    {
        public enum AuthStatus
        {
        }
    }

    public static class Types
    {
    }
}

namespace GooglePlayGames.Native.PInvoke
{
    public class GameServices
    {
    }
}

namespace Com.Google.Android.Gms.Common.Api
{
    public class Status
    {
    }

    public class PendingResult<R>
    {
    }

    public class GoogleApiClient
    {
    }
}

namespace Com.Google.Android.Gms.Games.Stats
{
    public class Stats_LoadPlayerStatsResultObject
    {
    }
}
