namespace GooglePlayGames.BasicApi.SavedGame
{
    using System;
    /// <summary>
    /// Callback for conflict resolution.
    /// </summary>
    public delegate void ConflictCallback(IConflictResolver resolver,
            ISavedGameMetadata original, byte[] originalData, ISavedGameMetadata unmerged, byte[] unmergedData);

    /// <summary>
    /// Values are explicit. UseLongestPlaytime is 0, so the enum's default value is that strategy.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        /// <summary>
        /// Use original.
        /// </summary>
        UseOriginal = 1,

        /// <summary>
        /// Use unmerged.
        /// </summary>
        UseUnmerged = 2,

        /// <summary>
        /// Use longest playtime.
        /// </summary>
        UseLongestPlaytime = 0
    }

    /// <summary>
    /// ReadCacheOrNetwork is 0, so an unset value reads the cache first.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read data from the cache, but fall back to the network if
        /// data is not available in the cache.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Ignore the cache, and only pull data from the network.
        /// </summary>
        ReadNetworkOnly = 1
    }

    /// <summary>
    /// Given to ConflictCallback alongside both versions and their data for the caller to pick one.
    /// </summary>
    public interface IConflictResolver
    {
        /// <summary>
        /// Select which metadata to use. This must be either
        /// the original or unmerged, otherwise it will result
        /// in an exception.
        /// </summary>
        /// <param name="chosenMetadata">Chosen metadata.</param>
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }

    /// <summary>
    /// Read-only view of a saved game's stored details.
    /// </summary>
    public interface ISavedGameMetadata
    {
        /// <summary>
        /// Gets a value indicating whether this <see cref="GooglePlayGames.BasicApi.SavedGame.ISavedGameMetadata"/> is open.
        /// </summary>
        /// <value><c>true</c> if is open; otherwise, <c>false</c>.</value>
        bool IsOpen { get; }

        /// <summary>
        /// Gets the URL of the cover image.
        /// </summary>
        string CoverImageURL { get; }

        /// <summary>
        /// The last modified time stamp.
        /// </summary>
        DateTime LastModifiedTimestamp { get; }

        /// <summary>
        /// Gets the filename.
        /// </summary>
        string Filename { get; }

        /// <summary>
        /// The description
        /// </summary>
        string Description { get; }

        /// <summary>
        /// Gets the total time played.
        /// </summary>
        /// <value>The total time played.</value>
        TimeSpan TotalTimePlayed { get; }
    }
}
