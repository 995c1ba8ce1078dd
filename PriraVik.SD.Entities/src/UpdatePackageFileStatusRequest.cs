using System;

namespace PriraVik.SD.Entities
{
  /// <summary>
  /// UpdatePackageFileStatusRequest
  /// </summary>
  [Serializable]
  public class UpdatePackageFileStatusRequest
  {

    /// <summary>
    /// Gets or sets the meter.
    /// </summary>
    /// <value>
    /// The meter.
    /// </value>
    public PriraVikMeter Meter { get; set; }

    /// <summary>
    /// Gets or sets the device id.
    /// </summary>
    /// <value>
    /// The device id.
    /// </value>
    public string DeviceId { get; set; }

    /// <summary>
    /// Gets or sets the name of the package.
    /// </summary>
    /// <value>
    /// The name of the package.
    /// </value>
    public string PackageName { get; set; }

    /// <summary>
    /// Gets or sets the name of the file.
    /// </summary>
    /// <value>
    /// The name of the file.
    /// </value>
    public string FileName { get; set; }

    /// <summary>
    /// Gets or sets the package file status.
    /// </summary>
    /// <value>
    /// The package file status.
    /// </value>
    public string PackageFileStatus { get; set; }
  }

}
