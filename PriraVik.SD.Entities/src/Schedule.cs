using System;
using System.Runtime.Serialization;

namespace PriraVik.SD.Entities
{
	/// <summary>
	/// A schedule
	/// </summary>
	[DataContract]
	public class Schedule
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="Schedule"/> class.
		/// </summary>
		public Schedule()
		{
		}

		/// <summary>
		/// Gets or sets the start time.
		/// </summary>
		/// <value>
		/// The start time.
		/// </value>
		[DataMember]
		public DateTime StartTime { get; set; }

		/// <summary>
		/// Gets or sets the end time.
		/// </summary>
		/// <value>
		/// The end time.
		/// </value>
		[DataMember]
		public DateTime EndTime { get; set; }

		/// <summary>
		/// Shows only the time of day of each end, so windows on different dates with the same
		/// hours print the same.
		/// </summary>
		public override string ToString()
		{
			// ToShortTimeString follows the current culture. Under en-US a window from 21:00 to
			// 23:30 prints "9:00 PM-11:30 PM", so this text should not be parsed back.
			return this.StartTime.ToShortTimeString() + "-" + this.EndTime.ToShortTimeString();
		}
	}
}
