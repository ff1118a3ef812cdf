namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Constants for time spans in leaderboards.
    /// </summary>
    public enum LeaderboardTimeSpan
    {
        /// <summary>
        /// Score reported for the day.
        /// </summary>
        Daily = 1,

        /// <summary>
        /// Score reported for the week.
        /// </summary>
        Weekly = 2,

        /// <summary>
        /// Score reported for all time.
        /// </summary>
        AllTime = 3
    }
}
