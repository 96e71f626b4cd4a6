// Stand-in for GooglePlayGames.BasicApi.SavedGame.SavedGameMetadataUpdate: the new description a commit writes (played time is not kept).
using System;

namespace GooglePlayGames.BasicApi.SavedGame
{
    public class SavedGameMetadataUpdate
    {
        public string UpdatedDescription { get; private set; }

        public class Builder
        {
            readonly SavedGameMetadataUpdate update = new SavedGameMetadataUpdate();

            /// <summary>
            /// Dropped here, while the Play Games builder records it in the update.
            /// </summary>
            public Builder WithUpdatedPlayedTime(TimeSpan newPlayedTime) => this;

            public Builder WithUpdatedDescription(string description)
            {
                update.UpdatedDescription = description;
                return this;
            }

            public SavedGameMetadataUpdate Build() => update;
        }
    }
}
