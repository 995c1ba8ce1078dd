/*
 * Tests of the host's side of the client application: reaching it through the install folder the
 * registry names, logging with its length cap and its fallback to a temp file, and running the
 * service installer through the exe's entry point. They change the machine's registry and a shared
 * temp log, so each test reads only what it added.
 */
using System;
using System.Configuration.Install;
using System.IO;
using System.Linq;
using System.ServiceProcess;
using PriraVik.SD.Entities;
using PriraVik.SD.Integration;
using SolmeFen;
using Xunit;

public class SolmeFenTests
{
    [Fact]
    public void ApplicationInformationAndLogging_ReachTheApplicationWhereTheRegistryPoints()
    {
        TestSupport.UseApplication("CAFE", "3800");
        var library = new IntegrationLib();

        var info = library.GetApplicationInformation();
        // The bin location is the bin folder under the install folder, and the data location is
        // the application's Data folder.
        Assert.Equal(new[] { "CAFE", "3800", "123456", Path.Combine(TestSupport.InstallDir, "bin"), TestSupport.DataDir },
            new[] { info.Application, info.SoftwareVersion, info.MasterMeter, info.BinLocation, info.DataLocation });

        library.LogMessage("hello from SDX Lite", LogSeverity.Warning);
        // The application writes the entry as its severity, a colon and the text.
        Assert.Contains("Warning: hello from SDX Lite", TestSupport.ReadAppLog());

        // An entry over 5000 characters is cut to 5000, after a warning of its length.
        library.LogMessage(new string('x', 6000), LogSeverity.Error);
        string log = TestSupport.ReadAppLog();
        Assert.Contains("Original message length: 6000", log);
        // The newline right after the 5000 characters shows that nothing more of the entry was
        // kept.
        Assert.Contains("Error: " + new string('x', 5000) + Environment.NewLine, log);
    }

    [Fact]
    public void LogMessage_FallsBackToTheTempFile()
    {
        string backup = Path.Combine(Path.GetTempPath(), "SDXLiteNoLoggingInstalled.txt");
        // Entries already in the shared temp file are skipped by starting from its present length.
        int start = TestSupport.ReadLog(backup).Length;
        var library = new IntegrationLib();

        // An install folder without the logging library: the entry alone, with no exception.
        string installDir = TestSupport.NewFolder();
        Directory.CreateDirectory(Path.Combine(installDir, "bin"));
        // The bin folder exists but is empty, so no logging library is found.
        TestSupport.PointRegistryAt(installDir);
        library.LogMessage("no logging library", LogSeverity.Informational);
        var lines = TestSupport.ReadLog(backup).Substring(start).Split(new[] { Environment.NewLine }, StringSplitOptions.RemoveEmptyEntries);
        Assert.Single(lines);
        // The line holds a bracketed timestamp and then the message, nothing else.
        Assert.EndsWith("] no logging library", lines[0]);

        // No install key: the exception, then the entry.
        using (var key = Microsoft.Win32.Registry.LocalMachine.CreateSubKey(IntSettings.Default.InstallRegKey))
        {
            // With the value removed, reading the install folder throws.
            key.DeleteValue(IntSettings.Default.InstallRegValue);
        }
        library.LogMessage("no install key", LogSeverity.Informational);
        string added = TestSupport.ReadLog(backup).Substring(start);
        Assert.Contains("Exception", added);
        Assert.EndsWith("] no install key" + Environment.NewLine, added);
    }

    [Fact]
    public void InstallAndUninstall_RunTheFSWDServiceInstaller()
    {
        var entryPoint = typeof(SDXLiteService).Assembly.EntryPoint;
        // Runs the exe's Main with an install switch and then an uninstall switch; registering a
        // Windows service needs administrator rights.
        entryPoint.Invoke(null, new object[] { new[] { "-install" } });
        entryPoint.Invoke(null, new object[] { new[] { "/u" } });

        // The installer that AssemblyInstaller finds registers the service that the updater repairs.
        var installer = (Installer)Activator.CreateInstance(typeof(SDXLiteService).Assembly.GetTypes()
            .Single(type => type.GetCustomAttributes(typeof(System.ComponentModel.RunInstallerAttribute), false).Length > 0));
        var service = installer.Installers.OfType<ServiceInstaller>().Single();
        Assert.Equal("FSWDService", service.ServiceName);
        Assert.Equal(ServiceStartMode.Automatic, service.StartType);
        Assert.Equal(ServiceAccount.LocalSystem, installer.Installers.OfType<ServiceProcessInstaller>().Single().Account);
    }
}
