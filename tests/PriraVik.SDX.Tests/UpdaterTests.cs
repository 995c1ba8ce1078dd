/*
 * Runs SDXUpdaterService twice against a work folder holding an empty SolmeFen.exe and checks the
 * monitor log in the temp folder after each start. The first pass registers only FSWDService, with
 * a quoted old path, and expects it to be repointed; the second registers only "FSWD Service" and
 * expects that one repointed while FSWDService goes unmentioned.
 */
using System;
using System.IO;
using Microsoft.Win32;
using PriraVik.SDX.Updater;
using Xunit;

public class UpdaterTests
{
    private const string ServicesKey = @"SYSTEM\CurrentControlSet\Services\";

    [Fact]
    public void Updater_SetsOutToRepairAWronglyRegisteredServiceAndLeavesUnregisteredOnesAlone()
    {
        string log = Path.Combine(Path.GetTempPath(), "SDXLiteServiceMonitor.txt");
        string workDir = TestSupport.NewFolder();
        Directory.CreateDirectory(Path.Combine(workDir, "SDX Lite"));
        File.WriteAllText(Path.Combine(workDir, "SDX Lite", "SolmeFen.exe"), string.Empty);
        // A relative path resolves against the current directory, so switching to workDir makes
        // the expected relative exe path name the empty file made above; finally restores the
        // previous directory.
        string previousDir = Environment.CurrentDirectory;
        Environment.CurrentDirectory = workDir;
        // With false, no exception is thrown when the key is absent, so the first pass starts with
        // only FSWDService registered.
        Registry.LocalMachine.DeleteSubKeyTree(ServicesKey + "FSWD Service", false);
        try
        {
            // Under Mono the Program Files (x86) folder is "", so the exe path is relative.
            string expected = Path.Combine("SDX Lite", "SolmeFen.exe");
            Registry.LocalMachine.CreateSubKey(ServicesKey + "FSWDService").SetValue("ImagePath", @"""C:\Old\SolmeFen.exe""");
            // The log keeps text from earlier runs, so checks read only what follows this offset:
            // if it already holds 300 characters, Substring(300) is searched.
            int start = TestSupport.ReadLog(log).Length;
            TestSupport.Start(new SDXUpdaterService());
            // The pass's last line for FSWDService follows the attempt, which ends at ServiceController under Mono.
            TestSupport.WaitFor(() => TestSupport.ReadLog(log).Substring(start).Contains($"Service path changed successfully for FSWDService to {expected}"));
            Assert.Contains(@"Current service path for FSWDService is C:\Old\SolmeFen.exe", TestSupport.ReadLog(log).Substring(start));
            Assert.Contains($"Attempting to change service path for FSWDService to {expected}", TestSupport.ReadLog(log).Substring(start));

            // FSWDService, checked first, now has no key; FSWD Service has one.
            Registry.LocalMachine.DeleteSubKeyTree(ServicesKey + "FSWDService");
            Registry.LocalMachine.CreateSubKey(ServicesKey + "FSWD Service").SetValue("ImagePath", "/opt/other.exe");
            start = TestSupport.ReadLog(log).Length;
            TestSupport.Start(new SDXUpdaterService());
            TestSupport.WaitFor(() => TestSupport.ReadLog(log).Substring(start).Contains($"Service path changed successfully for FSWD Service to {expected}"));
            Assert.DoesNotContain("FSWDService", TestSupport.ReadLog(log).Substring(start));
        }
        finally
        {
            Environment.CurrentDirectory = previousDir;
            Registry.LocalMachine.DeleteSubKeyTree(ServicesKey + "FSWD Service", false);
        }
    }
}
