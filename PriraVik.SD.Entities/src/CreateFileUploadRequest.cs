using System;

namespace PriraVik.SD.Entities
{
  /// <summary>
  /// CreateFileUploadRequest
  /// </summary>
  [Serializable]
  public class CreateFileUploadRequest
  {
    /// <summary>
    /// Gets or sets the device id.
    /// </summary>
    /// <value>
    /// The device id.
    /// </value>
    public string DeviceId { get; set; }

    /// <summary>
    /// Gets or sets the meter.
    /// </summary>
    /// <value>
    /// The meter.
    /// </value>
    public PriraVikMeter Meter { get; set; }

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
    /// Gets or sets the name of the upload file.
    /// </summary>
    /// <value>
    /// The name of the upload file.
    /// </value>
    public string UploadFileName { get; set; }

    /// <summary>
    /// Gets or sets the size of the upload file in bytes.
    /// </summary>
    /// <value>
    /// The size of the upload file in bytes.
    /// </value>
    public long UploadFileSizeBytes { get; set; }
  }

  /// <summary>
  /// CreateFileUploadResponse
  /// </summary>
  [Serializable]
  public class CreateFileUploadResponse
  {
    /// <summary>
    /// Gets or sets the upload transaction identifier.
    /// </summary>
    /// <value>
    /// The upload transaction identifier.
    /// </value>
    public string UploadTransactionId { get; set; }

    /// <summary>
    /// Gets or sets the upload URL.
    /// </summary>
    /// <value>
    /// The upload URL.
    /// </value>
    public string UploadUrl { get; set; }
  }

  /// <summary>
  /// UpdateFileUploadStatus
  /// </summary>
  [Serializable]
  public class UpdateFileUploadStatus
  {
    /// <summary>
    /// Gets or sets the upload transaction identifier.
    /// </summary>
    /// <value>
    /// The upload transaction identifier.
    /// </value>
    public string UploadTransactionId { get; set; }

    /// <summary>
    /// Gets or sets the upload status.
    /// </summary>
    /// <value>
    /// The upload status.
    /// </value>
    public string UploadStatus { get; set; }
  }
}
