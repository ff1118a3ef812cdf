namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Constants for start locations in leaderboards.
    /// </summary>
    public enum LeaderboardStart
    {
        /// <summary>
        /// Requests that scores be loaded from the top.
        /// </summary>
        TopScores = 1,

        /// <summary>
        /// Requests that scores be loaded near the user's scores.
        /// </summary>
        PlayerCentered = 2
    }
}
