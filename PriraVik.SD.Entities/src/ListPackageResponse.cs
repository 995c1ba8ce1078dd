using System;
using System.Collections.Generic;

namespace PriraVik.SD.Entities
{
  /// <summary>
  /// ListPackageResponse
  /// </summary>
  [Serializable]
  public class ListPackageResponse
  {
    /// <summary>
    /// Gets or sets the packages.
    /// </summary>
    /// <value>
    /// The packages.
    /// </value>
    public List<Package> Packages { get; set; } = new List<Package>();
  }

  /// <summary>
  /// Package
  /// </summary>
  [Serializable]
  public class Package
  {
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the type.
    /// </summary>
    /// <value>
    /// The type.
    /// </value>
    public string Type { get; set; }

    /// <summary>
    /// Gets or sets the effective date.
    /// </summary>
    /// <value>
    /// The effective date.
    /// </value>
    public DateTime EffectiveDate { get; set; } = DateTime.MinValue;

    /// <summary>
    /// Gets or sets the expiration date.
    /// </summary>
    /// <value>
    /// The expiration date.
    /// </value>
    public DateTime ExpirationDate { get; set; } = DateTime.MaxValue;

    /// <summary>
    /// Gets or sets the files.
    /// </summary>
    /// <value>
    /// The files.
    /// </value>
    public List<PackageFile> Files { get; set; }

    /// <summary>
    /// Gets or sets the status.
    /// </summary>
    /// <value>
    /// The status.
    /// </value>
    public string Status { get; set; }
  }

  /// <summary>
  /// PackageFile
  /// </summary>
  [Serializable]
  public class PackageFile
  {
    /// <summary>
    /// Gets or sets the name.
    /// </summary>
    /// <value>
    /// The name.
    /// </value>
    public string Name { get; set; }

    /// <summary>
    /// Gets or sets the hash.
    /// </summary>
    /// <value>
    /// The hash.
    /// </value>
    public string Hash { get; set; }

    /// <summary>
    /// Gets or sets a value indicating whether this instance is executable.
    /// </summary>
    /// <value>
    ///   <c>true</c> if this instance is executable; otherwise, <c>false</c>.
    /// </value>
    public string IsExecutable { get; set; }

    /// <summary>
    /// Gets or sets the execution arguments.
    /// </summary>
    /// <value>
    /// The execution arguments.
    /// </value>
    public string ExecutionArgs { get; set; }

    /// <summary>
    /// Gets or sets the URL.
    /// </summary>
    /// <value>
    /// The URL.
    /// </value>
    public string Url { get; set; }

    /// <summary>
    /// Gets or sets the package file status.
    /// </summary>
    /// <value>
    /// The package file status.
    /// </value>
    public string PackageFileStatus { get; set; }
  }
}
