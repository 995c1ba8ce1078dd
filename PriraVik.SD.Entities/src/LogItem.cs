using System.Runtime.Serialization;

namespace PriraVik.SD.Entities
{
	/// <summary>
	/// A log entry
	/// </summary>
	[DataContract]
	public class LogItem
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="LogItem"/> class.
		/// </summary>
		public LogItem()
		{
		}

		/// <summary>
		/// Gets or sets the severity.
		/// </summary>
		/// <value>
		/// The severity.
		/// </value>
		[DataMember]
		public LogSeverity Severity { get; set; }

		/// <summary>
		/// Gets or sets the log text.
		/// </summary>
		/// <value>
		/// The log text.
		/// </value>
		[DataMember]
		public string LogText { get; set; }
	}

	/// <summary>
	/// Log type - Informational, Warning, Critical, Error, Verbose
	/// </summary>
	public enum LogSeverity
	{
		/// <summary>
		/// The critical
		/// </summary>
		Critical = 0,
		/// <summary>
		/// The error
		/// </summary>
		Error = 1,
		/// <summary>
		/// The warning
		/// </summary>
		Warning = 2,
		/// <summary>
		/// The informational
		/// </summary>
		Informational = 3,
		/// <summary>
		/// The verbose
		/// </summary>
		Verbose = 4,
		/// <summary>
		/// The debug
		/// </summary>
		Debug = 5
	};
}
