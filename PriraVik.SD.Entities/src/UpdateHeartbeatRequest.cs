using System;
using System.Collections.Generic;

namespace PriraVik.SD.Entities
{
  /// <summary>
  /// UpdateHeartbeatRequest
  /// </summary>
  [Serializable]
  public class UpdateHeartbeatRequest
  {
    /// <summary>
    /// Gets or sets the device id.
    /// </summary>
    /// <value>
    /// The device id.
    /// </value>
    public string DeviceId { get; set; }

    /// <summary>
    /// Gets or sets the meter list.
    /// </summary>
    /// <value>
    /// The meter list.
    /// </value>
    public List<PriraVikMeter> MeterList { get; set; } = new List<PriraVikMeter>();

    /// <summary>
    /// Gets or sets the type of the application.
    /// </summary>
    /// <value>
    /// The type of the application.
    /// </value>
    public string ApplicationType { get; set; } = string.Empty;

    /// <summary>
    /// Gets or sets the version.
    /// </summary>
    /// <value>
    /// The version.
    /// </value>
    public SoftwareVersion Version { get; set; }

    /// <summary>
    /// Gets or sets the client metadata.
    /// </summary>
    /// <value>
    /// The client metadata.
    /// </value>
    public ClientMetadata ClientMetadata { get; set; }
  }

  /// <summary>
  /// ClientMetadata
  /// </summary>
  [Serializable]
  public class ClientMetadata
  {
    /// <summary>
    /// Gets or sets the sdx version.
    /// </summary>
    /// <value>
    /// The sdx version.
    /// </value>
    public string SdxVersion { get; set; }

    /// <summary>
    /// Gets or sets the os version.
    /// </summary>
    /// <value>
    /// The os version.
    /// </value>
    public string OsVersion { get; set; }

    /// <summary>
    /// Gets or sets the hostname.
    /// </summary>
    /// <value>
    /// The hostname.
    /// </value>
    public string Hostname { get; set; }
  }

  /// <summary>
  /// HeartBeatResponse
  /// </summary>
  [Serializable]
  public class HeartBeatResponse
  {
    /// <summary>
    /// Gets or sets a value indicating whether this instance is emergency package staged.
    /// </summary>
    /// <value>
    /// <c>true</c> if this instance is emergency package staged; otherwise, <c>false</c>.
    /// </value>
    public bool IsEmergencyPackageStaged { get; set; }

    /// <summary>
    /// Gets or sets the schedule.
    /// </summary>
    /// <value>
    /// The schedule.
    /// </value>
    public List<ClientSchedule> Schedule { get; set; } = new List<ClientSchedule>();
  }

  /// <summary>
  /// ClientSchedule
  /// </summary>
  [Serializable]
  public class ClientSchedule
  {
    /// <summary>
    /// Gets or sets the name of the schedule.
    /// </summary>
    /// <value>
    /// The name of the schedule.
    /// </value>
    public string ScheduleName { get; set; }

    /// <summary>
    /// Gets or sets the frequency min.
    /// </summary>
    /// <value>
    /// The frequency min.
    /// </value>
    public int FrequencyMin { get; set; }
  }
}
