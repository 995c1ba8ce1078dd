using System;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Reflection;
using System.ServiceProcess;
using System.Threading;
using Microsoft.Win32;
using SolmeFen;
using Xunit;

// The tests share the registry, the temp folder and the loaded stand-in application.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

static class TestSupport
{
    // One install folder for every test: the stand-in application's library, once loaded,
    // answers from the folder it was loaded from.
    public static readonly string InstallDir = CreateInstall();
    public static readonly string DataDir = Path.Combine(InstallDir, "Data");
    public static readonly string AppLog = Path.Combine(DataDir, "ClientApplication.log");

    public static string NewFolder()
    {
        return Directory.CreateDirectory(Path.Combine(Path.GetTempPath(), "sdx-tests", Path.GetRandomFileName())).FullName;
    }

    private static string CreateInstall()
    {
        string dir = NewFolder();
        Directory.CreateDirectory(Path.Combine(dir, "bin"));
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "PriraVik.ClientApplication.dll"), Path.Combine(dir, "bin", "PriraVik.ClientApplication.dll"));
        return dir;
    }

    public static void PointRegistryAt(string installDir)
    {
        using (var key = Registry.LocalMachine.CreateSubKey(IntSettings.Default.InstallRegKey))
        {
            key.SetValue(IntSettings.Default.InstallRegValue, installDir);
        }
    }

    /// <summary>
    /// Installs the stand-in application as the given application and version, with no data yet.
    /// </summary>
    public static void UseApplication(string application, string version)
    {
        File.WriteAllText(Path.Combine(InstallDir, "bin", "application.txt"), $"Application={application}\nSoftwareVersion={version}\nMasterMeter=123456\n");
        if (Directory.Exists(DataDir))
        {
            Directory.Delete(DataDir, true);
        }
        PointRegistryAt(InstallDir);
    }

    public static string ReadAppLog()
    {
        return ReadLog(AppLog);
    }

    /// <summary>
    /// Reads a log that the program may be writing: File.ReadAllText would make its writes fail.
    /// </summary>
    public static string ReadLog(string path)
    {
        if (!File.Exists(path))
        {
            return string.Empty;
        }
        using (var reader = new StreamReader(new FileStream(path, FileMode.Open, FileAccess.Read, FileShare.ReadWrite)))
        {
            return reader.ReadToEnd();
        }
    }

    public static void WaitFor(Func<bool> condition)
    {
        var deadline = DateTime.Now.AddSeconds(60);
        while (!condition())
        {
            Assert.True(DateTime.Now < deadline, "timed out");
            Thread.Sleep(100);
        }
    }

    /// <summary>
    /// Starts the service as the service manager does.
    /// </summary>
    public static void Start(ServiceBase service)
    {
        typeof(ServiceBase).GetMethod("OnStart", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(service, new object[] { new string[0] });
    }

    /// <summary>
    /// Starts the SDX server stand-in on a free loopback port and points ServerUrl at it.
    /// </summary>
    public static SdxServer StartServer(string packagesFolder, int heartbeatMinutes)
    {
        var probe = new TcpListener(IPAddress.Loopback, 0);
        probe.Start();
        int port = ((IPEndPoint)probe.LocalEndpoint).Port;
        probe.Stop();

        var server = new SdxServer(port, packagesFolder, heartbeatMinutes);
        server.Start();
        IntSettings.Default["ServerUrl"] = $"http://localhost:{port}/";
        return server;
    }

    /// <summary>
    /// Stages a package holding the payload exe (and an optional package.json) on the server.
    /// </summary>
    public static string StagePayload(string packagesFolder, string type, string name, string packageJson)
    {
        string folder = Directory.CreateDirectory(Path.Combine(packagesFolder, type, name)).FullName;
        File.Copy(Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "Payload.exe"), Path.Combine(folder, "payload.exe"));
        if (packageJson != null)
        {
            File.WriteAllText(Path.Combine(folder, "package.json"), packageJson);
        }
        return folder;
    }
}
