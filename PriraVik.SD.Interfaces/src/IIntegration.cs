using System.ServiceModel;
using PriraVik.SD.Entities;

namespace PriraVik.SD.Interfaces
{
	/// <summary>
	/// The WCF service that SDX Lite hosts for the client application.
	/// </summary>
	[ServiceContract]
	public interface IIntegration
	{
		/// <summary>
		/// Gets the client application's information.
		/// </summary>
		[OperationContract]
		ApplicationInformation GetApplicationInformation();

		/// <summary>
		/// Logs a message through the client application's logging.
		/// </summary>
		/// <param name="message">The message.</param>
		/// <param name="severity">The severity.</param>
		[OperationContract]
		void LogMessage(string message, LogSeverity severity);

		/// <summary>
		/// Sends a heartbeat to the SDX server.
		/// </summary>
		/// <returns>The server's answer.</returns>
		[OperationContract]
		HeartBeatResponse RunHeartbeat();

		/// <summary>
		/// Downloads and runs the packages of a type that the SDX server lists for this device.
		/// </summary>
		/// <param name="packageType">The package type, such as EMGY or A.</param>
		/// <param name="reconcile">Whether to reconcile with the server first.</param>
		/// <param name="activate">Whether to report activation of each completed package.</param>
		[OperationContract]
		void DownloadAndExecutePackages(string packageType, bool reconcile, bool activate);

		/// <summary>
		/// Downloads the GSM EULAs that the SDX server lists for this device.
		/// </summary>
		/// <param name="packageType">The package type of the EULAs.</param>
		[OperationContract]
		void DownloadGSMEulas(string packageType);
	}
}
