using PriraVik.SD.Entities;

namespace PriraVik.SD.Interfaces
{
	/// <summary>
	/// Logging of the client application.
	/// </summary>
	public interface ILogging
	{
		/// <summary>
		/// Logs an entry.
		/// </summary>
		/// <param name="logItem">The entry.</param>
		void LogMessage(LogItem logItem);
	}
}
