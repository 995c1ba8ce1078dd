// Stand-in for the SDX server, which can't be had here: JSON over HTTP on a loopback port, serving
// the packages staged in a folder laid out <folder>/<type>/<package name>/<files>. An optional
// package.json in a package folder is a Package whose EffectiveDate, ExpirationDate and Files
// (IsExecutable, ExecutionArgs, or a Hash to use instead of the file's own) it keeps.
// Usage: SdxServer.exe PORT PACKAGES_FOLDER [HEARTBEAT_MINUTES]
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Cryptography;
using System.Text;
using System.Threading;
using Newtonsoft.Json;
using PriraVik.SD.Entities;

public class SdxServer
{
    private readonly HttpListener listener = new HttpListener();
    private readonly string packagesFolder;
    private readonly int heartbeatMinutes;

    public List<UpdatePackageStatusRequest> Statuses { get; } = new List<UpdatePackageStatusRequest>();
    public List<UpdateReconcileRequest> Reconciles { get; } = new List<UpdateReconcileRequest>();
    public List<SoftwareActivationRequest> Activations { get; } = new List<SoftwareActivationRequest>();

    public SdxServer(int port, string packagesFolder, int heartbeatMinutes)
    {
        this.packagesFolder = packagesFolder;
        this.heartbeatMinutes = heartbeatMinutes;
        listener.Prefixes.Add($"http://localhost:{port}/");
    }

    public static void Main(string[] args)
    {
        var server = new SdxServer(int.Parse(args[0]), args[1], args.Length > 2 ? int.Parse(args[2]) : 30);
        server.Start();
        Console.WriteLine($"SDX server stand-in listening on http://localhost:{args[0]}/");
        Thread.Sleep(Timeout.Infinite);
    }

    public void Start()
    {
        listener.Start();
        new Thread(() =>
        {
            while (listener.IsListening)
            {
                try
                {
                    Handle(listener.GetContext());
                }
                catch (Exception ex) when (ex is HttpListenerException || ex is ObjectDisposedException)
                {
                }
            }
        }) { IsBackground = true }.Start();
    }

    public void Stop()
    {
        listener.Close();
    }

    private void Handle(HttpListenerContext context)
    {
        var request = context.Request;
        string body = new StreamReader(request.InputStream).ReadToEnd();
        Console.WriteLine($"{request.HttpMethod} {request.Url.PathAndQuery} {body}");
        byte[] answer;
        try
        {
            string path = request.Url.AbsolutePath.Trim('/');
            if (path.StartsWith("files/"))
            {
                answer = File.ReadAllBytes(Path.Combine(packagesFolder, Uri.UnescapeDataString(path.Substring("files/".Length))));
            }
            else
            {
                answer = Encoding.UTF8.GetBytes(JsonConvert.SerializeObject(Answer(path, request, body)));
            }
        }
        catch (Exception ex)
        {
            Console.WriteLine(ex.Message);
            context.Response.StatusCode = 500;
            answer = Encoding.UTF8.GetBytes(ex.Message);
        }
        context.Response.OutputStream.Write(answer, 0, answer.Length);
        context.Response.Close();
    }

    private object Answer(string path, HttpListenerRequest request, string body)
    {
        lock (Statuses)
        {
            switch (path)
            {
                case "heartbeat":
                    string deviceId = JsonConvert.DeserializeObject<UpdateHeartbeatRequest>(body).DeviceId;
                    return new HeartBeatResponse
                    {
                        IsEmergencyPackageStaged = ListPackages(deviceId, "EMGY", request.Url).Any(),
                        Schedule = { new ClientSchedule { ScheduleName = "Heartbeat", FrequencyMin = heartbeatMinutes } }
                    };
                case "packages":
                    return new ListPackageResponse { Packages = ListPackages(request.QueryString["deviceId"], request.QueryString["type"], request.Url) };
                case "packagestatus":
                    Statuses.Add(JsonConvert.DeserializeObject<UpdatePackageStatusRequest>(body));
                    return new object();
                case "reconcile":
                    Reconciles.Add(JsonConvert.DeserializeObject<UpdateReconcileRequest>(body));
                    return new object();
                case "activation":
                    Activations.Add(JsonConvert.DeserializeObject<SoftwareActivationRequest>(body));
                    return new object();
                default:
                    throw new InvalidOperationException($"Unknown request {path}");
            }
        }
    }

    /// <summary>
    /// The packages of a type that the device has not reported Completed.
    /// </summary>
    private List<Package> ListPackages(string deviceId, string type, Uri requestUrl)
    {
        string typeFolder = Path.Combine(packagesFolder, type);
        if (!Directory.Exists(typeFolder))
        {
            return new List<Package>();
        }

        return Directory.GetDirectories(typeFolder).OrderBy(folder => folder)
            .Where(folder => !Statuses.Any(status => status.DeviceId == deviceId && status.PackageName == Path.GetFileName(folder) && status.PackageStatus == "Completed"))
            .Select(folder => ReadPackage(type, folder, requestUrl))
            .ToList();
    }

    private static Package ReadPackage(string type, string folder, Uri requestUrl)
    {
        string json = Path.Combine(folder, "package.json");
        var package = File.Exists(json) ? JsonConvert.DeserializeObject<Package>(File.ReadAllText(json)) : new Package();
        var given = package.Files ?? new List<PackageFile>();
        package.Name = Path.GetFileName(folder);
        package.Type = type;
        package.Files = Directory.GetFiles(folder).OrderBy(file => file).Where(file => file != json).Select(file =>
        {
            string name = Path.GetFileName(file);
            var packageFile = given.FirstOrDefault(g => g.Name == name) ?? new PackageFile { Name = name };
            packageFile.Url = new Uri(requestUrl, "/files/" + string.Join("/", new[] { type, package.Name, name }.Select(Uri.EscapeDataString))).ToString();
            using (var sha256 = SHA256.Create())
            {
                packageFile.Hash = packageFile.Hash ?? BitConverter.ToString(sha256.ComputeHash(File.ReadAllBytes(file))).Replace("-", string.Empty);
            }
            return packageFile;
        }).ToList();
        return package;
    }
}
