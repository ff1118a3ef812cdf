namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Options for the quality of the video.
    /// </summary>
    public enum VideoQualityLevel
    {
        /// <summary>
        /// Represets the unknown video quality level.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// Standard definition, same as 480p on YouTube.
        /// </summary>
        SD = 0,

        /// <summary>
        /// High definition 720-pixel vertical resolution, standard 4:3 ratio, same as 720p on YouTube.
        /// </summary>
        HD = 1,

        /// <summary>
        /// Extra high definition 1080-pixel vertical resolution, standard 4:3 ratio, same as
        /// 1080p on YouTube.
        /// </summary>
        XHD = 2,

        /// <summary>
        /// Full high definition 1080-pixel vertical resolution, standard 16:9 ratio, same as
        /// 1080p on YouTube.
        /// </summary>
        FullHD = 3
    }
}
