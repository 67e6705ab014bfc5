namespace GoogleMobileAds.Api
{
    /// <summary>
    /// This class contains gender options to use in AdRequest.Builder.setGender().
    /// </summary>
    public enum Gender
    {
        /// <summary>
        /// Unknown gender.
        /// </summary>
        Unknown,

        /// <summary>
        /// Male gender.
        /// </summary>
        Male,

        /// <summary>
        /// Female gender.
        /// </summary>
        Female
    }
}
