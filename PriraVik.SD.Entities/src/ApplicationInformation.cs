using System.Runtime.Serialization;

namespace PriraVik.SD.Entities
{
	/// <summary>
	/// Contains information related to the application, software version and master meter of SDX client application.
	/// </summary>
	[DataContract]
	public class ApplicationInformation
	{
		/// <summary>
		/// Gets or sets the application.
		/// </summary>
		/// <value>
		/// The application.
		/// </value>
		[DataMember]
		public string Application { get; set; }

		/// <summary>
		/// Gets or sets the software version.
		/// </summary>
		/// <value>
		/// The software version.
		/// </value>
		[DataMember]
		public string SoftwareVersion { get; set; }

		/// <summary>
		/// Gets or sets the bin location.
		/// </summary>
		/// <value>
		/// The bin location.
		/// </value>
		[DataMember]
		public string BinLocation { get; set; }

		/// <summary>
		/// Gets or sets the data location.
		/// </summary>
		/// <value>
		/// The data location.
		/// </value>
		[DataMember]
		public string DataLocation { get; set; }

		/// <summary>
		/// Gets or sets the master meter.
		/// </summary>
		/// <value>
		/// The master meter.
		/// </value>
		[DataMember]
		public string MasterMeter { get; set; }
	}
}
