using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PriraVik.SD.Entities
{
	/// <summary>
	/// Event args containing a list of channels
	/// </summary>
	[DataContract]
	public class ChannelEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChannelEventArgs"/> class.
		/// </summary>
		public ChannelEventArgs()
		{
		}

		/// <summary>
		/// List of channels
		/// </summary>
		/// <value>
		/// The channel list.
		/// </value>
		[DataMember]
		public List<ChannelListing> ChannelList { get; set; }
	}
}
