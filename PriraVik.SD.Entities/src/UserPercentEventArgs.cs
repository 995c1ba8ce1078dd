using System;
using System.Runtime.Serialization;

namespace PriraVik.SD.Entities
{
	/// <summary>
	/// Event args containing a percentage
	/// </summary>
	[DataContract]
	public class UserPercentEventArgs : EventArgs
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="UserPercentEventArgs"/> class.
		/// </summary>
		public UserPercentEventArgs()
		{
		}
		
		/// <summary>
		/// Gets or sets the percent complete.
		/// </summary>
		/// <value>
		/// The percent complete.
		/// </value>
		[DataMember]
		public int PercentComplete { get; set; }
	}
}
