namespace GoogleMobileAds.Api
{
    // Describes an ad request's desired gender for audience targeting.
    public enum Gender
    {
        /// <summary>
        /// Zero is the enum default, so an unset Gender reads as Unknown.
        /// </summary>
        Unknown = 0,

        Male = 1,

        Female = 2,
    }
}
