using System;
using System.Collections.Generic;

namespace PriraVik.SD.Entities
{
  /// <summary>
  /// UploadExecutionDataRequest
  /// </summary>
  [Serializable]
  public class UploadExecutionDataRequest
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
    /// Gets or sets the name of the execution file.
    /// </summary>
    /// <value>
    /// The name of the execution file.
    /// </value>
    public string ExecutionFileName { get; set; }

    /// <summary>
    /// Gets or sets the execution time stamp.
    /// </summary>
    /// <value>
    /// The execution time stamp.
    /// </value>
    public string ExecutionTimeStamp { get; set; }

    /// <summary>
    /// Gets or sets the data.
    /// </summary>
    /// <value>
    /// The data.
    /// </value>
    public List<UploadData> Data { get; set; } = new List<UploadData>();
  }

  /// <summary>
  /// UploadData
  /// </summary>
  [Serializable]
  public class UploadData
  {
    /// <summary>
    /// Gets or sets the key.
    /// </summary>
    /// <value>
    /// The key.
    /// </value>
    public string Key { get; set; }

    /// <summary>
    /// Gets or sets the value.
    /// </summary>
    /// <value>
    /// The value.
    /// </value>
    public string Value { get; set; }
  }

  /// <summary>
  /// JsonFileContent
  /// </summary>
  [Serializable]
  public class JsonFileContent
  {
    /// <summary>
    /// Gets or sets the upload data.
    /// </summary>
    /// <value>
    /// The upload data.
    /// </value>
    public Dictionary<string, string> UploadData{ get; set; } = new Dictionary<string, string>();

    /// <summary>
    /// Gets or sets the upload file paths.
    /// </summary>
    /// <value>
    /// The upload file paths.
    /// </value>
    public List<string> UploadFilePaths { get; set; } = new List<string>();
  }
}
