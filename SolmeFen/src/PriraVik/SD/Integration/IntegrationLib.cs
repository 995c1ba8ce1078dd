/*
 * Every server job builds its requests from the client application's information, using the
 * machine name as device id and the master meter as the only meter. It sends them as JSON to paths
 * relative to the configured server URL. The package jobs list packages with a GET, drop those
 * outside their dates, download each package's files into a folder under the data location and
 * check each file against its SHA-256 hash. They then post a Completed or Failed status for each
 * package. Every HTTP call opens its own WebClient, and an HTTP error status comes back as a
 * WebException that ends the job.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using Newtonsoft.Json;
using PriraVik.SD.Entities;
using PriraVik.SD.Integration.InstallTools;
using PriraVik.SD.Interfaces;
using SolmeFen;

namespace PriraVik.SD.Integration
{
    /// <summary>
    /// The IIntegration service: the client application's information and logging, and the jobs
    /// that talk to the SDX server in JSON over HTTP.
    /// </summary>
    public class IntegrationLib : IIntegration
    {
        /// <summary>
        /// Both calls hand straight to IntUtils, and every job below calls
        /// GetApplicationInformation too, so each job reads the application's details afresh.
        /// </summary>
        public ApplicationInformation GetApplicationInformation()
        {
            return IntUtils.GetApplicationInformation();
        }

        public void LogMessage(string message, LogSeverity severity)
        {
            IntUtils.LogMessage(message, severity);
        }

        public HeartBeatResponse RunHeartbeat()
        {
            var info = GetApplicationInformation();
            // The machine name serves as both DeviceId and Hostname; SdxVersion is this assembly's
            // version, not the client application's.
            var request = new UpdateHeartbeatRequest
            {
                DeviceId = Environment.MachineName,
                MeterList = { GetMeter(info) },
                ApplicationType = info.Application,
                Version = new SoftwareVersion { Version = info.SoftwareVersion },
                ClientMetadata = new ClientMetadata
                {
                    SdxVersion = typeof(IntegrationLib).Assembly.GetName().Version.ToString(),
                    OsVersion = Environment.OSVersion.ToString(),
                    Hostname = Environment.MachineName
                }
            };
            // The server's answer, its schedule and whether an emergency package is staged, goes
            // back to the caller unchanged.
            return Post<HeartBeatResponse>("heartbeat", request);
        }

        public void DownloadAndExecutePackages(string packageType, bool reconcile, bool activate)
        {
            var info = GetApplicationInformation();
            // Reconciling happens before the package list is fetched, and its answer is discarded.
            if (reconcile)
            {
                Post<object>("reconcile", new UpdateReconcileRequest
                {
                    Meter = GetMeter(info),
                    DeviceId = Environment.MachineName,
                    ApplicationType = info.Application,
                    Version = new SoftwareVersion { Version = info.SoftwareVersion }
                });
            }

            foreach (var package in ListPackages(packageType))
            {
                // Each package gets its own folder named after it, so a package downloaded again
                // overwrites its earlier files.
                string folder = Path.Combine(info.DataLocation, "Packages", package.Name);
                // The && keeps any executable from running unless every file's hash matched, and
                // All runs the executables in list order, stopping at the first nonzero exit; a
                // package with matching hashes and no executable file counts as completed.
                bool completed = DownloadFiles(package, folder) && package.Files.Where(file => file.IsExecutable == "Y").All(file => Execute(file, folder));
                // A status goes out for every listed package, failed or not; activation follows
                // only for completed ones.
                PostPackageStatus(info, package, completed);

                if (activate && completed)
                {
                    // The version is read again here, after the package's executables have run,
                    // rather than taken from info.
                    Post<object>("activation", new SoftwareActivationRequest
                    {
                        Meter = GetMeter(info),
                        DeviceId = Environment.MachineName,
                        ApplicationType = info.Application,
                        Version = new SoftwareVersion { Version = GetApplicationInformation().SoftwareVersion },
                        PackageName = package.Name,
                        ActivationSource = "SDXLite"
                    });
                }
            }
        }

        public void DownloadGSMEulas(string packageType)
        {
            var info = GetApplicationInformation();
            foreach (var package in ListPackages(packageType))
            {
                // EULA files of every package land in one shared EULA folder and are never run; a
                // package completes when all its hashes match.
                PostPackageStatus(info, package, DownloadFiles(package, Path.Combine(info.DataLocation, "EULA")));
            }
        }

        private static PriraVikMeter GetMeter(ApplicationInformation info)
        {
            return new PriraVikMeter { MeterNumber = info.MasterMeter, IsMasterMeter = true };
        }

        /// <summary>
        /// The packages of a type that the server lists for this device, less those outside their
        /// effective and expiration dates.
        /// </summary>
        private List<Package> ListPackages(string packageType)
        {
            // The query resolves against the server URL; for a machine named PC 1 and type A it is
            // packages?deviceId=PC%201&type=A.
            string query = $"packages?deviceId={Uri.EscapeDataString(Environment.MachineName)}&type={Uri.EscapeDataString(packageType)}";
            List<Package> packages;
            using (var client = CreateClient())
            {
                packages = JsonConvert.DeserializeObject<ListPackageResponse>(client.DownloadString(query)).Packages;
            }

            // Both bounds are inclusive and compared with local time: a package expiring
            // 2020-01-01 is now skipped with a warning and never downloaded.
            var now = DateTime.Now;
            return packages.Where(package =>
            {
                bool current = package.EffectiveDate <= now && now <= package.ExpirationDate;
                if (!current)
                {
                    LogMessage($"Skipping package {package.Name}: effective {package.EffectiveDate}, expires {package.ExpirationDate}", LogSeverity.Warning);
                }
                return current;
            }).ToList();
        }

        /// <summary>
        /// Downloads every file of the package into the folder, publishing progress, and tells
        /// whether every file matches its hash.
        /// </summary>
        private bool DownloadFiles(Package package, string folder)
        {
            Directory.CreateDirectory(folder);
            bool allMatch = true;
            using (var client = CreateClient())
            using (var sha256 = SHA256.Create())
            {
                // With no files the loop does nothing, no progress is published and the package
                // counts as matching.
                for (int i = 0; i < package.Files.Count; i++)
                {
                    var file = package.Files[i];
                    string path = Path.Combine(folder, file.Name);
                    // A file whose hash then fails stays on disk, and the loop goes on downloading
                    // the rest.
                    client.DownloadFile(file.Url, path);

                    // The digest becomes uppercase hex without dashes, and the comparison ignores
                    // case, so a lowercase hash from the server matches too.
                    string hash = BitConverter.ToString(sha256.ComputeHash(File.ReadAllBytes(path))).Replace("-", string.Empty);
                    if (!hash.Equals(file.Hash, StringComparison.OrdinalIgnoreCase))
                    {
                        LogMessage($"Hash mismatch for {file.Name} of package {package.Name}", LogSeverity.Error);
                        allMatch = false;
                    }
                    // Integer division: for three files this publishes 33, 66 and 100.
                    IntUtils.PublishPercentage((i + 1) * 100 / package.Files.Count);
                }
            }
            return allMatch;
        }

        private bool Execute(PackageFile file, string folder)
        {
            // The file runs directly, not through the shell, with the package folder as working
            // folder; null arguments become an empty string.
            var startInfo = new ProcessStartInfo(Path.Combine(folder, file.Name), file.ExecutionArgs ?? string.Empty)
            {
                WorkingDirectory = folder,
                UseShellExecute = false
            };
            using (var process = Process.Start(startInfo))
            {
                // Waits with no timeout, so an executable that never exits blocks the whole job.
                process.WaitForExit();
                LogMessage($"{file.Name} exited with code {process.ExitCode}", process.ExitCode == 0 ? LogSeverity.Informational : LogSeverity.Error);
                // Only exit code 0 counts as success.
                return process.ExitCode == 0;
            }
        }

        private void PostPackageStatus(ApplicationInformation info, Package package, bool completed)
        {
            Post<object>("packagestatus", new UpdatePackageStatusRequest
            {
                Meter = GetMeter(info),
                DeviceId = Environment.MachineName,
                PackageName = package.Name,
                PackageStatus = completed ? "Completed" : "Failed"
            });
        }

        private static T Post<T>(string path, object request)
        {
            using (var client = CreateClient())
            {
                client.Headers[HttpRequestHeader.ContentType] = "application/json";
                // UploadString sends a POST; for Post<object> the deserialized answer is ignored,
                // so only a failing status matters.
                return JsonConvert.DeserializeObject<T>(client.UploadString(path, JsonConvert.SerializeObject(request)));
            }
        }

        private static WebClient CreateClient()
        {
            // Relative paths resolve against BaseAddress the Uri way, so a ServerUrl with a path
            // needs a trailing slash to keep its last segment.
            return new WebClient { BaseAddress = IntSettings.Default.ServerUrl };
        }
    }
}
