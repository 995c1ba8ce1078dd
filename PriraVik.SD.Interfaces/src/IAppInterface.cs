namespace PriraVik.SD.Interfaces
{
	/// <summary>
	/// Information about the client application, implemented by the application's own library.
	/// </summary>
	public interface IAppInterface
	{
		/// <summary>
		/// Gets the application: FXRS, CAFE or GSM.
		/// </summary>
		string GetSoftwareApplication();

		/// <summary>
		/// Gets the software version.
		/// </summary>
		string GetSoftwareVersion();

		/// <summary>
		/// Gets the folder of the application's binaries.
		/// </summary>
		string GetBinLocation();

		/// <summary>
		/// Gets the folder of the application's data.
		/// </summary>
		string GetDataLocation();

		/// <summary>
		/// Gets the master meter.
		/// </summary>
		string GetMasterMeter();
	}
}
