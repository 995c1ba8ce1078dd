using System;

namespace PriraVik.SD.Entities
{
  /// <summary>
  /// UpdatePackageStatusRequest
  /// </summary>
  [Serializable]
  public class UpdatePackageStatusRequest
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
    /// Gets or sets the package status.
    /// </summary>
    /// <value>
    /// The package status.
    /// </value>
    public string PackageStatus { get; set; }
  }
}
