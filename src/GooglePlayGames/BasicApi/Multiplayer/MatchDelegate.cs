namespace GooglePlayGames.BasicApi.Multiplayer
{
    /// <summary>
    /// Callback for getting a <see cref="TurnBasedMatch"/> asynchronously passed to you by the native
    /// API.
    /// </summary>
    public delegate void MatchDelegate(TurnBasedMatch match, bool shouldAutoLaunch);
}
