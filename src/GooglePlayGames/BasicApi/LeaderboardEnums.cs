/*
 * The leaderboard span, start and collection enums begin at 1, so a default 0 names none of them;
 * DataSource begins at 0.
 */
namespace GooglePlayGames.BasicApi
{
    public enum LeaderboardTimeSpan
    {
        Daily = 1,
        Weekly,
        AllTime
    }

    public enum LeaderboardStart
    {
        TopScores = 1,
        PlayerCentered,
    }

    public enum LeaderboardCollection
    {
        Public = 1,
        Social,
    }

    public enum DataSource
    {
        ReadCacheOrNetwork,
        ReadNetworkOnly
    }
}
