// Stand-in for GooglePlayGames.BasicApi.SavedGame's request status, conflict strategy and metadata interfaces.
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Only Success is defined here, whereas the Play Games enum also has error statuses.
    /// </summary>
    public enum SavedGameRequestStatus
    {
        Success
    }

    public enum ConflictResolutionStrategy
    {
        UseUnmerged
    }

    public interface ISavedGameMetadata
    {
        string Description { get; }
    }

    public interface ISavedGameClient
    {
        void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback);

        void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback);
    }
}
