namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// Result of an API call, carrying its status.
	/// </summary>
	public interface Result
	{
		/// <summary>
		/// Returns the status of this result.
		/// </summary>
		Status getStatus();
	}
}
