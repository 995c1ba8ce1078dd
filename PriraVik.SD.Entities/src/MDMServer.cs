using System.Runtime.Serialization;

namespace PriraVik.SD.Entities
{
	/// <summary>
	/// Information about a transmitter
	/// </summary>
	[DataContract]
	public class MDMServer
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="MDMServer"/> class.
		/// </summary>
		public MDMServer()
		{
		}

		/// <summary>
		/// This Transmitter information
		/// </summary>
		/// <value>
		/// The transmitter.
		/// </value>
		[DataMember]
		public string Transmitter { get; set; }

		/// <summary>
		/// server URL or BUDGW specified in MDM or CABUDServer specified in the registry
		/// </summary>
		/// <value>
		/// The server address.
		/// </value>
		[DataMember]
		public string ServerAddress { get; set; }

		/// <summary>
		/// FTP server to use
		/// </summary>
		/// <value>
		/// The name of the server default channel.
		/// </value>
		[DataMember]
		public string ServerDefaultChannel { get; set; }

		/// <summary>
		/// Gets or sets the name of the server.
		/// </summary>
		/// <value>
		/// The name of the server.
		/// </value>
		[DataMember]
		public string ServerName { get; set; }

		/// <summary>
		/// Gets or sets the server farm ID
		/// </summary>
		[DataMember]
		public string ServerFarmID { get; set; }

		/// <summary>
		/// Gets or sets the test level.
		/// </summary>
		/// <value>
		/// The test level.
		/// </value>
		[DataMember]
		public short TestLevel { get; set; }

		/// <summary>
		/// Gets or sets the tenant.
		/// </summary>
		/// <value>
		/// The tenant.
		/// </value>
		[DataMember]
		public string Tenant { get; set; }

		/// <summary>
		/// Tenant ID
		/// </summary>
		[DataMember]
		public string TenantID { get; set; }

		/// <summary>
		/// Gets or sets the CA server identifier.
		/// </summary>
		/// <value>
		/// The CA server identifier.
		/// </value>
		[DataMember]
		public string CAServerIdentifier { get; set; }

		/// <summary>
		/// Gets or sets the group ID.
		/// </summary>
		/// <value>
		/// The group ID.
		/// </value>
		[DataMember]
		public string GroupID { get; set; }
	}
}
