/*
 * Lists kinds of click failure, numbered from 0 (UriInvalid) to 3 (Internal).
 */
namespace ChartboostSDK
{
	public enum CBClickError
	{
		UriInvalid,
		UriUnrecognized,
		AgeGateFailure,
		Internal
	}
}
