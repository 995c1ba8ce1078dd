namespace PriraVik.SD.Interfaces
{
	/// <summary>
	/// Progress publishing of the client application.
	/// </summary>
	public interface IPublishing
	{
		/// <summary>
		/// Publishes the percentage done.
		/// </summary>
		/// <param name="percentage">The percentage.</param>
		void PublishPercentage(int percentage);
	}
}
