using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PriraVik.SD.Entities
{
	/// <summary>
	/// A response containing a list of channels
	/// </summary>
	[DataContract]
	public class ChannelResponse
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChannelResponse" /> class.
		/// </summary>
		public ChannelResponse()
		{
		}

		/// <summary>
		/// Gets or sets the response.
		/// </summary>
		/// <value>
		/// The response.
		/// </value>
		[DataMember]
		public string Response { get; set; }

		/// <summary>
		/// Gets or sets the severity.
		/// </summary>
		/// <value>
		/// The severity.
		/// </value>
		[DataMember]
		public ChannelResponseSeverity severity { get; set; }

		/// <summary>
		/// Gets or sets the error code.
		/// </summary>
		/// <value>
		/// The error code.
		/// </value>
		[DataMember]
		public int ErrorCode { get; set; }

		/// <summary>
		/// Gets or sets the return error code.
		/// </summary>
		/// <value>
		/// The return error code.
		/// </value>
		[DataMember]
		public ChannelErrorCode ReturnErrorCode { get; set; }

		/// <summary>
		/// Gets or sets the component list.
		/// </summary>
		/// <value>
		/// The component list.
		/// </value>
		[DataMember]
		public List<ChannelListing> ComponentList { get; set; }
	}

	/// <summary>
	/// Severity - Success, Failure, Unknown.
	/// </summary>
	public enum ChannelResponseSeverity
	{
		/// <summary>
		/// The success
		/// </summary>
		Success,
		/// <summary>
		/// The failure
		/// </summary>
		Failure,
		/// <summary>
		/// The unknown
		/// </summary>
		Unknown
	};

	/// <summary>
	/// Error codes.
	/// </summary>
	public enum ChannelErrorCode
	{
		/// <summary>
		/// Execute channel by name succeeded
		/// </summary>
		EXECUTE_CHANNEL_BY_NAME_SUCCESS = 0,

		/// <summary>
		/// MDM Not Installed
		/// </summary>
		ERROR_MDM_NOT_INSTALLED = 1,

		/// <summary>
		/// Failed during getting package list
		/// </summary>
		GET_PACKAGE_LIST_FAILED = 2,

		/// <summary>
		/// Got package list successfull
		/// </summary>
		GET_PACKAGE_LIST_SUCCESS = 3,

		/// <summary>
		/// Failed during download package
		/// </summary>
		DOWNLOAD_PACKAGE_FAILED = 4,

		/// <summary>
		/// Failed during Execute Channel by name
		/// </summary>
		EXECUTE_CHANNEL_BY_NAME_FAILED = 5
	}
}
