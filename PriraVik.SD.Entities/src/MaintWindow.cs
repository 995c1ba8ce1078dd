using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PriraVik.SD.Entities
{
	/// <summary>
	/// A downloading or installing schedule
	/// </summary>
	[DataContract]
	public class MaintWindow
	{
		/// <summary>
		/// Backing field for Recurrence, kept so that the setter can change the day flags before
		/// storing the value. It is the serialized member, so a stored window keeps its saved days.
		/// </summary>
		[DataMember(Name = "Recurrence")]
		RecurrenceType localRecurrence;

		/// <summary>
		/// Initializes a new instance of the <see cref="MaintWindow"/> class.
		/// </summary>
		public MaintWindow()
		{
			TheWindowType = WindowType.Download;
			// This must run before the day flags are reset below. Setting Daily turns all seven
			// days on, and the lines that follow turn them off again. A new window therefore
			// reports Daily with every day false. Moving these resets above this line would leave
			// every day true.
			this.Recurrence = RecurrenceType.Daily; //this is important to keep
			this.ScheduleTimes = new List<Schedule>();

			// These resets depend on running after Recurrence is set. See the note on the
			// Recurrence assignment above.
			this.Monday = false;
			this.Tuesday = false;
			this.Wednesday = false;
			this.Thursday = false;
			this.Friday = false;
			this.Saturday = false;
			this.Sunday = false;
		}

		/// <summary>
		/// Gets or sets the type of the window.
		/// </summary>
		/// <value>
		/// The type of the window.
		/// </value>
		[DataMember]
		public WindowType TheWindowType { get; set; }

		/// <summary>
		/// Gets or sets the recurrence.
		/// </summary>
		/// <value>
		/// The recurrence.
		/// </value>
		public RecurrenceType Recurrence
		{
			get
			{
				return this.localRecurrence;
			}
			set
			{
				// Assigning Daily forces all seven day flags to true. SpecifiedDays leaves the
				// flags as they are, so switching back does not clear them.
				if (value == RecurrenceType.Daily)
				{
					this.Monday = true;
					this.Tuesday = true;
					this.Wednesday = true;
					this.Thursday = true;
					this.Friday = true;
					this.Saturday = true;
					this.Sunday = true;
				}

				this.localRecurrence = value;
			}
		}

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MaintWindow"/> is monday.
		/// </summary>
		/// <value>
		///   <c>true</c> if monday; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool Monday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MaintWindow"/> is tuesday.
		/// </summary>
		/// <value>
		///   <c>true</c> if tuesday; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool Tuesday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MaintWindow"/> is wednesday.
		/// </summary>
		/// <value>
		///   <c>true</c> if wednesday; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool Wednesday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MaintWindow"/> is thursday.
		/// </summary>
		/// <value>
		///   <c>true</c> if thursday; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool Thursday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MaintWindow"/> is friday.
		/// </summary>
		/// <value>
		///   <c>true</c> if friday; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool Friday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MaintWindow"/> is saturday.
		/// </summary>
		/// <value>
		///   <c>true</c> if saturday; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool Saturday { get; set; }

		/// <summary>
		/// Gets or sets a value indicating whether this <see cref="MaintWindow"/> is sunday.
		/// </summary>
		/// <value>
		///   <c>true</c> if sunday; otherwise, <c>false</c>.
		/// </value>
		[DataMember]
		public bool Sunday { get; set; }

		/// <summary>
		/// Gets or sets the schedule times.
		/// </summary>
		/// <value>
		/// The schedule times.
		/// </value>
		[DataMember]
		public List<Schedule> ScheduleTimes { get; set; }

		/// <summary>
		/// Gets or sets the validity.
		/// </summary>
		/// <value>
		/// The validity.
		/// </value>
		[DataMember]
		public Schedule Validity { get; set; }

		/// <summary>
		/// Gets or sets the window order.
		/// </summary>
		/// <value>
		/// The window order.
		/// </value>
		[DataMember]
		public int WindowOrder { get; set; }

		/// <summary>
		/// Returns a <see cref="string" /> that represents this instance.
		/// </summary>
		/// <returns>
		/// A <see cref="string" /> that represents this instance.
		/// </returns>
		public override string ToString()
		{
			string tempString;

			// Both branches build the same text, for example "Download_2" or "Installation_0" for
			// a WindowOrder of 2 or 0.
			if (this.TheWindowType == WindowType.Download)
			{
				tempString = this.TheWindowType.ToString() + "_" + this.WindowOrder.ToString();
			}
			else
			{
				tempString = this.TheWindowType.ToString() + "_" + this.WindowOrder.ToString();
			}

			return tempString;
		}
	}

	/// <summary>
	/// RecurrenceType - Daily, SpecifiedDays
	/// </summary>
	public enum RecurrenceType
	{
		/// <summary>
		/// The daily
		/// </summary>
		Daily,
		/// <summary>
		/// The specified days
		/// </summary>
		SpecifiedDays
	};

	/// <summary>
	/// Windows Type - Download, Installation
	/// </summary>
	public enum WindowType
	{
		/// <summary>
		/// The download
		/// </summary>
		Download = 0,
		/// <summary>
		/// The installation
		/// </summary>
		Installation = 1
	}
}
