/*
 * Declares callback delegates, save-conflict enums and a resolver interface across three
 * namespaces; none of them contain logic.
 */
using GooglePlayGames.BasicApi;
using GooglePlayGames.BasicApi.Multiplayer;
using GooglePlayGames.BasicApi.SavedGame;

namespace GooglePlayGames.BasicApi
{
    public delegate void InvitationReceivedDelegate(Multiplayer.Invitation invitation,
        bool shouldAutoAccept);
}

namespace GooglePlayGames.BasicApi.Multiplayer
{
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}

namespace GooglePlayGames.BasicApi.SavedGame
{
    /// <summary>
    /// Hands over a resolver along with two metadata and byte-array pairs; the resolver's one
    /// method takes a single chosen metadata.
    /// </summary>
    public delegate void ConflictCallback(IConflictResolver resolver,
        ISavedGameMetadata original,
        byte[] originalData,
        ISavedGameMetadata unmerged,
        byte[] unmergedData);

    /// <summary>
    /// UseLongestPlaytime has value 0, so default(ConflictResolutionStrategy) and any unset field
    /// of this type equal it.
    /// </summary>
    public enum ConflictResolutionStrategy
    {
        UseOriginal = 1,
        UseUnmerged = 2,
        UseLongestPlaytime = 0
    }

    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }

    public interface IConflictResolver
    {
        void ChooseMetadata(ISavedGameMetadata chosenMetadata);
    }
}
