namespace GooglePlayGames.BasicApi
{
    /// <summary>
    /// Gravity options for popups.
    /// </summary>
    public enum Gravity
    {
        /// <summary>
        /// These numbers equal the Android Gravity constants of the same names.
        /// </summary>
        TOP = 48,
        BOTTOM = 80, // This is the default.
        LEFT = 3,
        RIGHT = 5,
        CENTER_HORIZONTAL = 1,
    }
}
