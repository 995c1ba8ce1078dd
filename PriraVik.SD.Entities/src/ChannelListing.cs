using System;
using System.Collections.Generic;
using System.Runtime.Serialization;

namespace PriraVik.SD.Entities
{
	/// <summary>
	/// A channel
	/// </summary>
	[DataContract]
	public class ChannelListing
	{
		/// <summary>
		/// Initializes a new instance of the <see cref="ChannelListing"/> class.
		/// </summary>
		public ChannelListing()
		{
		}

		/// <summary>
		/// oAgentPackage.PackageId
		/// </summary>
		/// <value>
		/// The package id.
		/// </value>
		[DataMember]
		public string PACKAGE_ID { get; set; }

		/// <summary>
		/// priravikDeviceId
		/// </summary>
		/// <value>
		/// The priravik device id.
		/// </value>
		[DataMember]
		public string PRIRAVIK_DEVICE_ID { get; set; }

		/// <summary>
		/// Gets or sets the package type id.
		/// </summary>
		/// <value>
		/// The package type id.
		/// </value>
		[DataMember]
		public string PACKAGE_TYPE_ID { get; set; }

		/// <summary>
		/// Gets or sets the name of the application type.
		/// </summary>
		/// <value>
		/// The name of the application type.
		/// </value>
		[DataMember]
		public string APPLICATION_TYPE_NM { get; set; }

		/// <summary>
		/// Gets or sets the stage order nbr.
		/// </summary>
		/// <value>
		/// The stage order nbr.
		/// </value>
		[DataMember]
		public string STAGE_ORDER_NBR { get; set; }

		/// <summary>
		/// Gets or sets the effective tmstp.
		/// </summary>
		/// <value>
		/// The effective tmstp.
		/// </value>
		[DataMember]
		public System.DateTime EFFECTIVE_TMSTP { get; set; }

		/// <summary>
		/// Gets or sets the expiration tmstp.
		/// </summary>
		/// <value>
		/// The expiration tmstp.
		/// </value>
		[DataMember]
		public System.DateTime EXPIRATION_TMSTP { get; set; }

		/// <summary>
		/// Gets or sets the single package update FLG.
		/// </summary>
		/// <value>
		/// The single package update FLG.
		/// </value>
		[DataMember]
		public string SINGLE_PACKAGE_UPDATE_FLG { get; set; }

		/// <summary>
		/// Gets or sets the priorty nbr.
		/// </summary>
		/// <value>
		/// The priorty nbr.
		/// </value>
		[DataMember]
		public int PRIORTY_NBR { get; set; }

		/// <summary>
		/// Gets or sets the status cd.
		/// </summary>
		/// <value>
		/// The status cd.
		/// </value>
		[DataMember]
		public string STATUS_CD { get; set; }

		/// <summary>
		/// Gets or sets the route file type FLG.
		/// </summary>
		/// <value>
		/// The route file type FLG.
		/// </value>
		[DataMember]
		public string ROUTE_FILE_TYPE_FLG { get; set; }

		/// <summary>
		/// Gets or sets the route file location desc.
		/// </summary>
		/// <value>
		/// The route file location desc.
		/// </value>
		[DataMember]
		public string ROUTE_FILE_LOCATION_DESC { get; set; }

		/// <summary>
		/// Gets or sets the remove file after download FLG.
		/// </summary>
		/// <value>
		/// The remove file after download FLG.
		/// </value>
		[DataMember]
		public string REMOVE_FILE_AFTER_DOWNLOAD_FLG { get; set; }

		/// <summary>
		/// Gets or sets the name of the software version.
		/// </summary>
		/// <value>
		/// The name of the software version.
		/// </value>
		[DataMember]
		public string SOFTWARE_VERSION_NM { get; set; }

		/// <summary>
		/// Gets or sets the product cd.
		/// </summary>
		/// <value>
		/// The product cd.
		/// </value>
		[DataMember]
		public string PRODUCT_CD { get; set; }

		/// <summary>
		/// Gets or sets the dependent package id.
		/// </summary>
		/// <value>
		/// The dependent package id.
		/// </value>
		[DataMember]
		public string DEPENDENT_PACKAGE_ID { get; set; }

		/// <summary>
		/// Gets or sets the files.
		/// </summary>
		/// <value>
		/// The files.
		/// </value>
		[DataMember]
		public List<string> Files { get; set; }

		/// <summary>
		/// Returns the package id
		/// </summary>
		/// <returns>A <see cref="string" /> that represents this instance.</returns>
		public override string ToString()
		{
			// Only the package id appears in the text form, so two listings with the same
			// PACKAGE_ID look identical in logs or list displays even when device, stage order,
			// dates or files differ. No other field is included, so changing this text changes how
			// every listing prints wherever it is shown. When PACKAGE_ID was never set, this
			// returns null instead of an empty string. Callers that concatenate the result then
			// get nothing in its place, and callers that call methods on it get a
			// NullReferenceException.
			return this.PACKAGE_ID;
		}
	}
}
