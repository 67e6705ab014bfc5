namespace ChartboostSDK {
	
	/// Possible errors associated with opening a link.
	public enum CBClickError 
    {
		/// The click URI passed could not be converted to a URI.
		UriInvalid,
		/// Chartboost SDK could not understand the URI scheme or an application to open it could not be found.
		UriUnrecognized,
		/// The creative has no close button and attempted to leave the application without completing verification from a Parental Gate.
		AgeGateFailure,
		/// An internal error occurred within the Chartboost SDK.
		Internal
	} 
}
