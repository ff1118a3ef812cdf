namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Constants used to identify capture modes available to games when using the video
    /// capture API.
    /// </summary>
    public enum VideoCaptureMode
    {
        /// <summary>
        /// Represents the unknown capture mode.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Store the captured file locally, will need to be uploaded to YouTube.
        /// </summary>
        File = 0,

        /// <summary>
        /// Stream captured video live to YouTube.
        /// </summary>
        Stream = 1
    }
}
