/// <summary>
/// Holds the game's Play Games resource ids as compile-time constants for callers to reference.
/// </summary>
public static class GPGSIds
{
    public const string leaderboard_high_score = "YOUR_LEADERBOARD_ID";
}
