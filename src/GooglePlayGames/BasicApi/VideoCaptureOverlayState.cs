namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Status codes for the result of a CaptureOverlayStateChange call.
    /// </summary>
    public enum VideoCaptureOverlayState
    {
        /// <summary>
        /// An unknown callback type occurred.
        /// </summary>
        Unknown = -1,

        /// <summary>
        /// The overlay was shown to the user.
        /// </summary>
        Shown = 1,

        /// <summary>
        /// Video capture started from the overlay.
        /// </summary>
        Started = 2,

        /// <summary>
        /// Video capture stopped from the overlay.
        /// </summary>
        Stopped = 3,

        /// <summary>
        /// The overlay was dismissed without stopping the capture.
        /// </summary>
        Dismissed = 4
    }
}
