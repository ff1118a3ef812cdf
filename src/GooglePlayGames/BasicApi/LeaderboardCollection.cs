namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Collections for leaderboards.
    /// </summary>
    public enum LeaderboardCollection
    {
        /// <summary>
        /// Data in public leaderboards.
        /// </summary>
        Public = 1,

        /// <summary>
        /// Data in social leaderboards.
        /// </summary>
        Social = 2
    }
}
