using System;

namespace PriraVik.SD.Entities
{
  /// <summary>
  /// UpdateReconcileRequest
  /// </summary>
  [Serializable]
  public class UpdateReconcileRequest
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
    /// Gets or sets the type of the application.
    /// </summary>
    /// <value>
    /// The type of the application.
    /// </value>
    public string ApplicationType { get; set; }

    /// <summary>
    /// Gets or sets the version.
    /// </summary>
    /// <value>
    /// The version.
    /// </value>
    public SoftwareVersion Version { get; set; }
  }

  /// <summary>
  /// SoftwareVersion
  /// </summary>
  [Serializable]
  public class SoftwareVersion
  {
    /// <summary>
    /// Gets or sets the revision.
    /// </summary>
    /// <value>
    /// The revision.
    /// </value>
    public string Revision { get; set; }

    /// <summary>
    /// Gets or sets the version.
    /// </summary>
    /// <value>
    /// The version.
    /// </value>
    public string Version { get; set; }
  }
}
