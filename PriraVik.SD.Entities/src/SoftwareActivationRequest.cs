using System;
using System.Collections.Generic;

namespace PriraVik.SD.Entities
{
  /// <summary>
  /// SoftwareActivationRequest
  /// </summary>
  [Serializable]
  public class SoftwareActivationRequest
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

    /// <summary>
    /// Gets or sets the components.
    /// </summary>
    /// <value>
    /// The components.
    /// </value>
    public List<ClientComponent> Components { get; set; } = new List<ClientComponent>();

    /// <summary>
    /// Gets or sets the name of the package.
    /// </summary>
    /// <value>
    /// The name of the package.
    /// </value>
    public string PackageName { get; set; }

    /// <summary>
    /// Gets or sets the activation source.
    /// </summary>
    /// <value>
    /// The activation source.
    /// </value>
    public string ActivationSource { get; set; }
  }

  /// <summary>
  /// ClientComponent
  /// </summary>
  [Serializable]
  public class ClientComponent
  {
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the version.
    /// </summary>
    /// <value>
    /// The version.
    /// </value>
    public string Version { get; set; }
  }
}
