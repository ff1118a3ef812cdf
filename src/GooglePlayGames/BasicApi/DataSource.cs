namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Source for data access.
    /// </summary>
    public enum DataSource
    {
        /// <summary>
        /// Read resources from cache, and fall back to network.
        /// </summary>
        ReadCacheOrNetwork = 0,

        /// <summary>
        /// Read only from the network, failing if there is no connectivity.
        /// </summary>
        ReadNetworkOnly = 1
    }
}
