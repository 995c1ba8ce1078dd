using System;
using System.Runtime.Serialization;

namespace PriraVik.SD.Entities
{
	/// <summary>
	/// Event args containing a user message
	/// </summary>
	[DataContract]
	public class UserMessageEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UserMessageEventArgs"/> class.
		/// </summary>
		public UserMessageEventArgs()
		{
		}

		/// <summary>
		/// Gets or sets a message the user can display on their UI
		/// </summary>
		/// <value>
		/// The user message.
		/// </value>
		[DataMember]
		public string UserMessage { get; set; }
	}
}
