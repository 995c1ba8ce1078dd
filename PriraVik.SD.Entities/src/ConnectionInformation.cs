using System.Runtime.Serialization;

namespace PriraVik.SD.Entities
{
	/// <summary>
	/// Class to create connection settings and check if it can connect
	/// </summary>
	[DataContract]
	public class ConnectionInformation
	{
		/// <summary>
		/// Backing field for ProxyAddress. It only ever holds the value after its colons are
		/// removed by the setter.
		/// </summary>
		string sProxyAddress;

		/// <summary>
		/// Initializes a new instance of the <see cref="ConnectionInformation"/> class.
		/// </summary>
		public ConnectionInformation()
		{
		}

		/// <summary>
		/// Gets or sets the connection to proxy.
		/// </summary>
		/// <value>
		///   <c>true</c> if [connection to proxy]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool IsUsingProxy { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether [impersonate user].
		/// </summary>
		/// <value>
		///   <c>true</c> if [impersonate user]; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool ImpersonateUser { get; set; }

		/// <summary>
		/// Gets or sets the IP Address of the proxy.
		/// </summary>
		/// <value>
		/// The proxy address.
		/// </value>
		[DataMember]
		public string ProxyAddress
		{
			get { return sProxyAddress; }
			set
			{
				// Every colon is removed before storing, so "a:b:c" is kept as "abc". A null value,
				// such as one saved without a proxy, is kept as null.
				sProxyAddress = value?.Replace(":", string.Empty);
			}
		}

		/// <summary>
		/// Gets or sets the proxy port.
		/// </summary>
		/// <value>
		/// The proxy port.
		/// </value>
		[DataMember]
		public string ProxyPort { get; set; }

		/// <summary>
		/// Gets or sets the credentials of the user of the proxy
		/// </summary>
		/// <value>
		/// The username.
		/// </value>
		[DataMember]
		public string Username { get; set; }

		/// <summary>
		/// Gets or sets the password.
		/// </summary>
		/// <value>
		/// The password.
		/// </value>
		[DataMember]
		public string Password { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this instance is dial up.
		/// </summary>
		/// <value>
		/// <c>true</c> if this instance is dial up; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool IsDialUp { get; set; }

		/// <summary>
		/// Gets or sets the domain.
		/// </summary>
		/// <value>
		/// The domain.
		/// </value>
		[DataMember]
		public string Domain { get; set; }

		/// <summary>
		/// Gets or sets the dial executable to use
		/// </summary>
		/// <value>
		/// The dial executable.
		/// </value>
		[DataMember]
		public string DialExe { get; set; }

		/// <summary>
		/// Gets or sets the hangup executable to use
		/// </summary>
		/// <value>
		/// The hangup executable.
		/// </value>
		[DataMember]
		public string HangupExe { get; set; }
	}
}
