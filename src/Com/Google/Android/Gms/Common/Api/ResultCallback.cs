namespace Com.Google.Android.Gms.Common.Api
{
	/// <summary>
	/// Callback invoked when a result is available.
	/// </summary>
	public interface ResultCallback<R> where R : Result
	{
		/// <summary>
		/// Called with the delivered result.
		/// </summary>
		void onResult(R result);
	}
}
