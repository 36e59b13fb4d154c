// Stand-in for the sign-in service (Google Play Games and Unity's Social): sign-in succeeds with a local profile,
// leaderboards are printed, cloud saves are accepted and printed; answers come a frame later.
using System;
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.SavedGame;
using UnityEngine;
using UnityEngine.SocialPlatforms;

namespace UnityEngine.SocialPlatforms
{
    public interface IUserProfile { string userName { get; } string id { get; } }
    public interface ILocalUser : IUserProfile { void Authenticate(Action<bool> callback); bool authenticated { get; } }
}

namespace UnityEngine
{
    public static class Social
    {
        public static ILocalUser localUser => GooglePlayGames.PlayGamesPlatform.Instance.localUser;
    }
}

namespace GooglePlayGames
{
    public class PlayGamesUserProfile : IUserProfile
    {
        protected PlayGamesUserProfile(string displayName, string playerId, string avatarUrl) { userName = displayName; id = playerId; AvatarURL = avatarUrl; }
        public string userName { get; }
        public string id { get; }
        public string AvatarURL { get; }
    }

    public class PlayGamesLocalUser : PlayGamesUserProfile, ILocalUser
    {
        internal PlayGamesLocalUser() : base("Player", "local", "") { }
        public bool authenticated => ServiceStandIn.Peek?.signedIn == true;
        public void Authenticate(Action<bool> callback) => ServiceStandIn.Later(() => { ServiceStandIn.I.signedIn = true; callback?.Invoke(true); });
    }

    public class PlayGamesPlatform
    {
        public static PlayGamesPlatform Instance { get; } = new PlayGamesPlatform();
        /// <summary>
        /// Only returns the shared instance; the real Activate also makes it Social.Active, while
        /// Social.localUser here reads this instance regardless.
        /// </summary>
        public static PlayGamesPlatform Activate() => Instance;
        public ILocalUser localUser { get; } = new PlayGamesLocalUser();
        public ISavedGameClient SavedGame { get; } = new SavedGameClient();
        public void SignOut() { if (ServiceStandIn.Peek != null) ServiceStandIn.Peek.signedIn = false; }
        /// Prints `[Leaderboard] id`.
        public void ShowLeaderboardUI(string leaderboardId) => Console.WriteLine("[Leaderboard] " + leaderboardId);
    }

    class SavedGameClient : ISavedGameClient
    {
        class Meta : ISavedGameMetadata { public string Filename { get; set; } }
        /// <summary>
        /// Ignores the data source and conflict strategy and reads no saved data; the status comes
        /// only from ServiceStandIn's signedIn flag.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) =>
            ServiceStandIn.Later(() => callback(ServiceStandIn.I.signedIn ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError, new Meta { Filename = filename }));
        /// <summary>
        /// Ignores the metadata update and keeps nothing: the bytes are only counted and printed,
        /// and the status is always Success.
        /// </summary>
        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) =>
            ServiceStandIn.Later(() => { Console.WriteLine("[Cloud] " + metadata.Filename + " saved, " + updatedBinaryData.Length + " bytes"); callback(SavedGameRequestStatus.Success, metadata); });
    }
}

namespace GooglePlayGames.BasicApi
{
    public enum DataSource { ReadCacheOrNetwork, ReadNetworkOnly }
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum ConflictResolutionStrategy { UseLongestPlaytime, UseOriginal, UseUnmerged }
    public enum SavedGameRequestStatus { Success = 1, TimeoutError = -1, InternalError = -2, AuthenticationError = -3, BadInputError = -4 }
    public interface ISavedGameMetadata { string Filename { get; } }
    public struct SavedGameMetadataUpdate
    {
        public class Builder { public SavedGameMetadataUpdate Build() => new SavedGameMetadataUpdate(); }
    }
    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
    }
}
