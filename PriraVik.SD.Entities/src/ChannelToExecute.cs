using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PriraVik.SD.Entities
{
	/// <summary>
	/// Type of channel Execution
	/// </summary>
	[DataContract]
	public class ChannelToExecute
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChannelToExecute" /> class.
		/// </summary>
		public ChannelToExecute()
		{
		}

		/// <summary>
		/// Gets or sets the type of the channel.
		/// </summary>
		/// <value>
		/// The type of the channel.
		/// </value>
		[DataMember]
		public ChannelTypeToExecute ChannelType { get; set; }

		/// <summary>
		/// Gets or sets the name of the channel.
		/// </summary>
		/// <value>
		/// The name of the channel.
		/// </value>
		[DataMember]
		public string ChannelName { get; set; }

		/// <summary>
		/// Gets or sets the download location.
		/// </summary>
		/// <value>
		/// The download location.
		/// </value>
		[DataMember]
		public string DownloadLocation { get; set; }

		/// <summary>
		/// Gets or sets the components.
		/// </summary>
		/// <value>
		/// The components.
		/// </value>
		[DataMember]
		public List<ChannelListing> Components { get; set; }
	}

	/// <summary>
	/// Type of channel Execution - Download, Reconcile, Activate, CheckIn
	/// </summary>
	public enum ChannelTypeToExecute
	{
		/// <summary>
		/// The download
		/// </summary>
		DemandDownload,
		/// <summary>
		/// The reconcile
		/// </summary>
		Reconcile,
		/// <summary>
		/// The activate
		/// </summary>
		Activation,
		/// <summary>
		/// The check in
		/// </summary>
		CheckIn
	};
}
