namespace GooglePlayGames.BasicApi.Events
{
    /// <summary>
    /// Visibility level for events this user created.
    /// This controls whether the event is visible to others while it is incremented.
    /// If a user does not have knowledge of the event, then the user will not be able
    /// to increment it.
    /// </summary>
    public enum EventVisibility
    {
        /// <summary>
        /// The visibility level of a event that has not yet revealed itself to the user.
        /// The event will behave as if it does not exist until the user first learns about
        /// it. See GetEvent() and GetAllEvent() for more information.
        /// </summary>
        Hidden = 1,

        /// <summary>
        /// The event has been revealed. Users will be able to see the event, as well as the
        /// creator and value of the event.
        /// </summary>
        Revealed = 2
    }
}
