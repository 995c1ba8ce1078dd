// Stand-in for the client application's library (FXRS, CAFE or GSM), which can't be had here.
// It answers from application.txt beside it, lines of Application=, SoftwareVersion= and
// MasterMeter=; its data folder is Data beside its own folder, where logging and publishing
// append to ClientApplication.log.
using System;
using System.IO;
using System.Linq;
using PriraVik.SD.Entities;
using PriraVik.SD.Interfaces;

namespace PriraVik.ClientApplication
{
    public class ClientApplication : IAppInterface, ILogging, IPublishing
    {
        private static readonly object logLock = new object();

        public string GetSoftwareApplication() => Read("Application");

        public string GetSoftwareVersion() => Read("SoftwareVersion");

        public string GetMasterMeter() => Read("MasterMeter");

        public string GetBinLocation() => Path.GetDirectoryName(typeof(ClientApplication).Assembly.Location);

        public string GetDataLocation() => Path.GetFullPath(Path.Combine(GetBinLocation(), "..", "Data"));

        public void LogMessage(LogItem logItem) => Append($"{logItem.Severity}: {logItem.LogText}");

        public void PublishPercentage(int percentage) => Append($"Progress: {percentage}%");

        private string Read(string name)
        {
            return File.ReadAllLines(Path.Combine(GetBinLocation(), "application.txt"))
                .Select(line => line.Split(new[] { '=' }, 2))
                .Where(pair => pair.Length == 2 && pair[0].Trim() == name)
                .Select(pair => pair[1].Trim())
                .FirstOrDefault();
        }

        private void Append(string line)
        {
            lock (logLock)
            {
                Directory.CreateDirectory(GetDataLocation());
                File.AppendAllText(Path.Combine(GetDataLocation(), "ClientApplication.log"), $"[{DateTime.Now}] {line}{Environment.NewLine}");
            }
        }
    }
}
