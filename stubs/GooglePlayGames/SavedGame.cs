// Stand-in for the Google Play Games plugin's saved games: a client keeping each file's bytes in memory.
using System;
using System.Collections.Generic;
using UnityEngine.SocialPlatforms;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public enum SavedGameRequestStatus
    {
        Success,
        AuthenticationError
    }

    public enum ConflictResolutionStrategy
    {
        UseLongestPlaytime
    }

    public interface ISavedGameMetadata
    {
    }

    public struct SavedGameMetadataUpdate
    {
        public struct Builder
        {
            public SavedGameMetadataUpdate Build()
            {
                return new SavedGameMetadataUpdate();
            }
        }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback);
        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }

    internal class SavedGameMetadata : ISavedGameMetadata
    {
        public SavedGameMetadata(string filename)
        {
            Filename = filename;
        }

        public string Filename { get; private set; }
    }

    // Answers at once; every call needs the signed-in player.
    internal class MemorySavedGameClient : ISavedGameClient
    {
        // The service's side: each file's bytes by name.
        internal static readonly Dictionary<string, byte[]> Files = new Dictionary<string, byte[]>();

        private readonly ILocalUser m_User;

        public MemorySavedGameClient(ILocalUser user)
        {
            m_User = user;
        }

        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            // The data source and conflict strategy are ignored, and the callback runs before the
            // method returns, while the plugin answers later from the service.
            SavedGameRequestStatus status = Check();
            if (status == SavedGameRequestStatus.Success && !Files.ContainsKey(filename))
                Files[filename] = new byte[0];
            callback(status, status == SavedGameRequestStatus.Success ? new SavedGameMetadata(filename) : null);
        }

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData,
            Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            SavedGameMetadata file = metadata as SavedGameMetadata;
            SavedGameRequestStatus status = Check();
            if (status == SavedGameRequestStatus.Success)
                Files[file.Filename] = (byte[])updatedBinaryData.Clone();
            callback(status, status == SavedGameRequestStatus.Success ? file : null);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback)
        {
            SavedGameMetadata file = metadata as SavedGameMetadata;
            SavedGameRequestStatus status = Check();
            completedCallback(status, status == SavedGameRequestStatus.Success ? (byte[])Files[file.Filename].Clone() : new byte[0]);
        }

        private SavedGameRequestStatus Check()
        {
            return m_User.authenticated ? SavedGameRequestStatus.Success : SavedGameRequestStatus.AuthenticationError;
        }
    }
}
