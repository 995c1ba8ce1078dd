/*
 * Each test chooses the client application and version, stages packages in a fresh folder, starts
 * the local SDX server over them and stops it in finally. It then drives IntegrationLib or the
 * whole service and checks what the server recorded and what reached the data folder.
 */
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using PriraVik.SD.Integration;
using SolmeFen;
using Xunit;

public class SdxServerJobsTests
{
    [Fact]
    public void Heartbeat_ReturnsTheServersScheduleAndStagedEmergency()
    {
        TestSupport.UseApplication("FXRS", "2008");
        string packages = TestSupport.NewFolder();
        // With no package.json the emergency package is staged but has nothing executable.
        TestSupport.StagePayload(packages, "EMGY", "Emergency1", null);
        // The 45 given here is the heartbeat frequency the server answers with.
        var server = TestSupport.StartServer(packages, 45);
        try
        {
            var response = new IntegrationLib().RunHeartbeat();
            Assert.True(response.IsEmergencyPackageStaged);
            Assert.Equal("Heartbeat", response.Schedule.Single().ScheduleName);
            Assert.Equal(45, response.Schedule.Single().FrequencyMin);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void Service_RunsEmergencyAndDeltaPackagesAndDownloadsGSMEulas()
    {
        TestSupport.UseApplication("GSM", "2400");
        string packages = TestSupport.NewFolder();
        // Each package.json marks the payload executable and gives the arguments that it writes to
        // PayloadArgs.txt.
        TestSupport.StagePayload(packages, "EMGY", "Emergency1", "{ \"Files\": [ { \"Name\": \"payload.exe\", \"IsExecutable\": \"Y\", \"ExecutionArgs\": \"emergency\" } ] }");
        TestSupport.StagePayload(packages, "A", "Delta1", "{ \"Files\": [ { \"Name\": \"payload.exe\", \"IsExecutable\": \"Y\", \"ExecutionArgs\": \"delta 1\" } ] }");
        // The EULA is staged under type GE with no package.json, so its file is only downloaded.
        Directory.CreateDirectory(Path.Combine(packages, "GE", "Eula1"));
        File.WriteAllText(Path.Combine(packages, "GE", "Eula1", "eula.txt"), "EULA text");
        var server = TestSupport.StartServer(packages, 600);
        try
        {
            TestSupport.Start(new SDXLiteService());
            // This is the lock the server's handler holds, so the lists are not read while a
            // request is being added.
            TestSupport.WaitFor(() => { lock (server.Statuses) return server.Statuses.Count == 3 && server.Activations.Count == 1; });

            Assert.All(server.Statuses, status => Assert.Equal("Completed", status.PackageStatus));
            // The service's tasks post in no fixed order, hence the sort.
            Assert.Equal(new[] { "Delta1", "Emergency1", "Eula1" }, server.Statuses.Select(status => status.PackageName).OrderBy(name => name));
            Assert.Equal("emergency", File.ReadAllText(Path.Combine(TestSupport.DataDir, "Packages", "Emergency1", "PayloadArgs.txt")));
            Assert.Equal("delta 1", File.ReadAllText(Path.Combine(TestSupport.DataDir, "Packages", "Delta1", "PayloadArgs.txt")));
            Assert.Equal("GSM", server.Reconciles.Single().ApplicationType);
            var activation = server.Activations.Single();
            // Only Delta1 is activated, and 123456 is the master meter that the test application
            // reports.
            Assert.Equal(new[] { "Delta1", "SDXLite", "2400", "123456" }, new[] { activation.PackageName, activation.ActivationSource, activation.Version.Version, activation.Meter.MeterNumber });
            Assert.Equal("EULA text", File.ReadAllText(Path.Combine(TestSupport.DataDir, "EULA", "eula.txt")));

            // Let both tasks reach their sleeps, so that they write nothing while the next test sets up.
            TestSupport.WaitFor(() => Regex.Matches(TestSupport.ReadAppLog(), @"Sleeping for \d+ minutes|Waiting for random delay [1-9]").Count >= 2);
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void Packages_MismatchedHashFailsAndRunsNothing_OutOfDateIsSkipped()
    {
        TestSupport.UseApplication("CAFE", "3000");
        string packages = TestSupport.NewFolder();
        // A Hash of 00 in package.json replaces the file's own, so the download mismatches.
        TestSupport.StagePayload(packages, "A", "Corrupt", "{ \"Files\": [ { \"Name\": \"payload.exe\", \"IsExecutable\": \"Y\", \"Hash\": \"00\" } ] }");
        // Expired lies outside its dates, so IntegrationLib drops it before any folder is made.
        TestSupport.StagePayload(packages, "A", "Expired", "{ \"ExpirationDate\": \"2020-01-01T00:00:00\", \"Files\": [ { \"Name\": \"payload.exe\", \"IsExecutable\": \"Y\" } ] }");
        TestSupport.StagePayload(packages, "A", "Future", "{ \"EffectiveDate\": \"2999-01-01T00:00:00\" }");
        var server = TestSupport.StartServer(packages, 30);
        try
        {
            // No reconcile is asked for; activation is asked for, but none is sent because no
            // package completes.
            new IntegrationLib().DownloadAndExecutePackages("A", false, true);

            Assert.Equal("Failed", server.Statuses.Single(status => status.PackageName == "Corrupt").PackageStatus);
            Assert.False(File.Exists(Path.Combine(TestSupport.DataDir, "Packages", "Corrupt", "PayloadArgs.txt")));
            Assert.Empty(server.Activations);

            // Only Corrupt got a status; the two out-of-date packages never reached the status
            // step.
            Assert.Single(server.Statuses);
            Assert.False(Directory.Exists(Path.Combine(TestSupport.DataDir, "Packages", "Expired")));
            Assert.Contains("Skipping package Future", TestSupport.ReadAppLog());
        }
        finally
        {
            server.Stop();
        }
    }

    [Fact]
    public void Service_EndsItsJobsForApplicationsThatDoNotNeedThem()
    {
        // FXRS 2009 and later runs its own heartbeat, and only GSM takes EULAs.
        TestSupport.UseApplication("FXRS", "2009");
        // The test passes once the application log holds the exit messages of both tasks.
        TestSupport.Start(new SDXLiteService());
        TestSupport.WaitFor(() =>
        {
            string log = TestSupport.ReadAppLog();
            return log.Contains("Exiting RunAgentTasks") && log.Contains("Exiting RunGSMEulaTask");
        });
    }
}
