namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Callback for invitation events passed to you by the native API.
    /// </summary>
    public delegate void InvitationReceivedDelegate(
        Multiplayer.Invitation invitation, bool shouldAutoAccept);
}
