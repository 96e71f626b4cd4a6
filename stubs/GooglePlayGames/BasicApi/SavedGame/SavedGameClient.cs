// Stand-in for Play Games' saved game client: each saved game is a file (description, then data) under Application.persistentDataPath.
using System;
using System.IO;
using UnityEngine;

namespace GooglePlayGames.BasicApi.SavedGame
{
    internal class SavedGameClient : ISavedGameClient
    {
        class Metadata : ISavedGameMetadata
        {
            public string Filename { get; init; }
            public string Description { get; init; }
        }

        static string PathOf(string filename) => Path.Combine(Application.persistentDataPath, filename + ".savedgame");

        static (string description, byte[] data) Load(string filename)
        {
            if (!File.Exists(PathOf(filename))) return (string.Empty, new byte[0]);
            using var reader = new BinaryReader(File.OpenRead(PathOf(filename)));
            return (reader.ReadString(), reader.ReadBytes(reader.ReadInt32()));
        }

        /// <summary>
        /// This stub ignores the source and the conflict strategy and always reports Success at
        /// once, while the Play Games client opens the game according to the DataSource and can
        /// report failure.
        /// </summary>
        public void OpenWithAutomaticConflictResolution(string filename, DataSource source, ConflictResolutionStrategy resolutionStrategy, Action<SavedGameRequestStatus, ISavedGameMetadata> callback) =>
            callback(SavedGameRequestStatus.Success, new Metadata { Filename = filename, Description = Load(filename).description });

        public void CommitUpdate(ISavedGameMetadata metadata, SavedGameMetadataUpdate updateForMetadata, byte[] updatedBinaryData, Action<SavedGameRequestStatus, ISavedGameMetadata> callback)
        {
            var game = new Metadata { Filename = ((Metadata)metadata).Filename, Description = updateForMetadata.UpdatedDescription ?? metadata.Description };
            Directory.CreateDirectory(Application.persistentDataPath);
            using (var writer = new BinaryWriter(File.Create(PathOf(game.Filename))))
            {
                writer.Write(game.Description);
                writer.Write(updatedBinaryData.Length);
                writer.Write(updatedBinaryData);
            }
            callback(SavedGameRequestStatus.Success, game);
        }

        public void ReadBinaryData(ISavedGameMetadata metadata, Action<SavedGameRequestStatus, byte[]> completedCallback) =>
            completedCallback(SavedGameRequestStatus.Success, Load(((Metadata)metadata).Filename).data);
    }
}
