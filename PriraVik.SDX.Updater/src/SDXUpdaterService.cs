/*
 * Runs as a Windows service whose background thread checks once an hour whether SolmeFen.exe
 * exists under the 32-bit Program Files "SDX Lite" folder while oflshared.json under common
 * application data is absent, and in that case inspects the services registered as FSWDService and
 * "FSWD Service". When a service's ImagePath does not start with that exe path, or no SolmeFen
 * process is found running from it, ChangeServicePath rewrites the registration: it records status
 * and start mode, disables the service, stops it (killing SolmeFen processes if stopping times
 * out), writes the quoted path, restores the start mode and restarts the service only if it had
 * been running. Errors during that sequence go to a recovery routine that restores the start mode
 * and restarts the service. Start mode is read and written directly in the registry, and all
 * diagnostics go to a size-capped text file in the temp folder.
 */
using System;
using System.Diagnostics;
using System.IO;
using System.ServiceProcess;
using System.Threading;
using Microsoft.Win32;
using System.ComponentModel;
using System.Security.Principal;


namespace PriraVik.SDX.Updater
{
    public class SDXUpdaterService : ServiceBase
    {
        /// <summary>
        /// Container created in InitializeComponent and released in Dispose(bool); nothing else is
        /// added to it.
        /// </summary>
        private IContainer components;

        public SDXUpdaterService()
        {
            // Must run in the constructor so ServiceName is set before Program.Main hands the
            // instance to ServiceBase.Run.
            InitializeComponent();
        }

        protected override void OnStart(string[] args)
        {
            // start our monitoring thread
            Thread monitor = new Thread(this.MonitorSDXLiteService);
            // The monitor loop has no exit condition and OnStop signals nothing, so only the
            // background flag keeps this thread from holding the process open after the service
            // stops.
            monitor.IsBackground = true;
            // OnStart returns at once, so the service reports as started while the first check
            // runs on the new thread.
            monitor.Start();
        }

        protected override void OnStop()
        {
        }

        private void MonitorSDXLiteService()
         {
            // The first check runs immediately on thread start; each later one follows a 60-minute
            // sleep.
            int intervalInMinutes = 60;

            while (true)
            {
                try
                {
                    // When this shared file exists, the whole pass is skipped and no service is
                    // inspected.
                    var sdxAvailable = File.Exists(Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "PriraVik", "SDX", "oflshared.json"));
                    // Expected exe location; both the ImagePath check and the running-process
                    // comparison are made against this exact string.
                    string exePath = Path.Combine(GetProgramFilesX86Path(), "SDX Lite", "SolmeFen.exe");

                    if (File.Exists(exePath) && !sdxAvailable)
                    {
                        // CheckServicePath does nothing when the service's registry key or
                        // ImagePath is missing, so only the name that is actually installed gets
                        // updated.
                        CheckServicePath("FSWDService", exePath);

                        CheckServicePath("FSWD Service", exePath);
                    }
                }
                catch (Exception ex)
                {
                    // An exception ends only the current pass; the loop still sleeps and tries
                    // again an hour later.
                    LogMessage($"Error in MonitorSDXLiteService: {ex}");
                }

                // Wait for the specified interval
                Thread.Sleep(TimeSpan.FromMinutes(intervalInMinutes));
            }
         }

        /// <summary>
        /// On a 64-bit OS the 32-bit Program Files folder is used; otherwise the single
        /// ProgramFiles folder is returned.
        /// </summary>
        private string GetProgramFilesX86Path()
        {
            // Check if we are running on a 64-bit operating system
            if (Environment.Is64BitOperatingSystem)
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86);
            }
            else
            {
                return Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }
        }

        /// <summary>
        /// Reads the service key without write access; the actual rewrite happens later in
        /// UpdateServiceRegistry with a writable key.
        /// </summary>
        private void CheckServicePath(string serviceName, string expectedPath)
        {
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey($@"SYSTEM\CurrentControlSet\Services\{serviceName}"))
            {
                if (key != null)
                {
                    // A non-string ImagePath makes this cast throw, which propagates to the
                    // monitor loop and is logged there.
                    string imagePath = (string)key.GetValue("ImagePath");

                    if (imagePath != null)
                    {
                        // Remove potential quotes from the ImagePath value
                        imagePath = imagePath.Trim('"');

                        // Stays "[Not Running]" when the StartsWith test already fails, because
                        // the || short-circuits and IsRunningFromExpectedPath is never called;
                        // otherwise the out parameter overwrites it, possibly with null. Note
                        // StartsWith here is case-sensitive while the running-path check ignores
                        // case. Trim strips only the ends, so "\"C:\\x\\SolmeFen.exe\" -a" becomes
                        // "C:\\x\\SolmeFen.exe\" -a", which still passes StartsWith.
                        string runningProcessPath = "[Not Running]";
                        // Check if the service path is different or if the running process is not from the expected path
                        if (!imagePath.StartsWith(expectedPath) || !IsRunningFromExpectedPath(expectedPath, out runningProcessPath))
                        {
                            // Reached also when the path is already correct but no matching
                            // process is found, so a stopped, correctly registered service is
                            // rewritten on every pass and left stopped.
                            LogMessage($"Service {serviceName} is installed.");
                            LogMessage($"Current service path for {serviceName} is {imagePath}");
                            LogMessage($"Current running process path for {serviceName} is {runningProcessPath}");
                            LogMessage($"Attempting to change service path for {serviceName} to {expectedPath}");
                            ChangeServicePath(serviceName, expectedPath);
                            LogMessage($"Service path changed successfully for {serviceName} to {expectedPath}");
                        }
                    }
                }
            }
        }

        private bool IsRunningFromExpectedPath(string expectedPath, out string runningPath)
        {
            // Every service here shares one exe name, so this is the first readable
            // SolmeFen process, whichever service owns it.
            runningPath = GetRunningServiceProcessPath();
            // False when no SolmeFen process with a readable main module exists; the comparison
            // ignores case.
            return runningPath != null && runningPath.Equals(expectedPath, StringComparison.OrdinalIgnoreCase);
        }

        private void ChangeServicePath(string serviceName, string newExePath)
        {
            // First, check if the service is running
            ServiceController service = new ServiceController(serviceName);
            // These defaults matter only to HandleServiceUpdateError when an exception occurs
            // before they are set; wasDisabled becomes true only after originalStartMode has been
            // read, so a restore never uses the default Automatic.
            bool wasRunning = false;
            bool wasDisabled = false;
            ServiceStartMode originalStartMode = ServiceStartMode.Automatic;
            
            try
            {
                // Refresh makes Status reflect the service's current state rather than a cached
                // value.
                service.Refresh();
                // StartPending counts as running, so a service caught mid-start is restarted after
                // the update.
                wasRunning = service.Status == ServiceControllerStatus.Running || 
                            service.Status == ServiceControllerStatus.StartPending;
                // Read from the registry's Start value rather than from the controller, mirroring
                // how SetServiceStartMode writes it.
                originalStartMode = GetServiceStartMode(serviceName);

                LogMessage($"Service {serviceName} current state - Status: {service.Status}, StartType: {originalStartMode}");

                // Log running process path before update
                LogRunningProcessPath(newExePath);

                // Disable service temporarily to prevent automatic restart during update
                wasDisabled = DisableServiceIfNeeded(serviceName, originalStartMode);

                // Stop the service if it's running
                if (wasRunning)
                {
                    // Only a Running service gets a Stop call there; a StartPending one is left to
                    // EnsureProcessNotRunning.
                    StopServiceGracefully(service, serviceName);
                }
                else
                {
                    LogMessage($"Service {serviceName} is not running (Status: {service.Status})");
                }

                // Ensure the process is not running before updating registry
                EnsureProcessNotRunning();

                // Update the registry
                UpdateServiceRegistry(serviceName, newExePath);

                // Re-enable the service if we disabled it
                if (wasDisabled)
                {
                    // Must come before the restart, because the service manager refuses to start a
                    // service whose start type is Disabled.
                    RestoreServiceStartMode(serviceName, originalStartMode);
                }

                // Start the service only if it was originally running (runtime state is preserved)
                // If the service was not previously running, leave it stopped
                if (wasRunning)
                {
                    // Throws after three failed attempts, sending control to the catch below.
                    StartServiceWithRetry(service, serviceName, newExePath);
                }
                else
                {
                    LogMessage("Service was not running before update. Leaving it stopped.");
                }
            }
            catch (Exception ex)
            {
                // Reached by the throw from UpdateServiceRegistry, by the rethrow from
                // StartServiceWithRetry, and by any controller or process error above.
                LogMessage($"Error updating service path: {ex}");
                
                // Try to restore original state if something goes wrong
                HandleServiceUpdateError(serviceName, wasDisabled, originalStartMode, wasRunning, service);
            }
            finally
            {
                service?.Dispose();
            }
        }

        private void LogRunningProcessPath(string expectedPath)
        {
            string currentRunningPath = GetRunningServiceProcessPath();

            if (currentRunningPath != null)
            {
                LogMessage($"Found running SolmeFen.exe at: {currentRunningPath}");

                if (!currentRunningPath.Equals(expectedPath, StringComparison.OrdinalIgnoreCase))
                {
                    LogMessage($"WARNING: Running process path does NOT match expected path.");
                }
            }
        }

        /// <summary>
        /// Returns true only when it changed the mode, so an already Disabled service is neither
        /// touched nor restored. SetServiceStartMode logs rather than throws, so true is returned
        /// even if the write failed.
        /// </summary>
        private bool DisableServiceIfNeeded(string serviceName, ServiceStartMode originalStartMode)
        {
            if (originalStartMode != ServiceStartMode.Disabled)
            {
                LogMessage($"Disabling service {serviceName} to prevent external restarts during update...");
                SetServiceStartMode(serviceName, ServiceStartMode.Disabled);
                Thread.Sleep(1000);
                return true;
            }
            return false;
        }

        private void StopServiceGracefully(ServiceController service, string serviceName)
        {
            LogMessage($"Service {serviceName} is currently running. Stopping it before updating registry...");

            // A StartPending service skips this block entirely; the later process check handles
            // it.
            if (service.Status == ServiceControllerStatus.Running)
            {
                service.Stop();
                LogMessage($"Waiting for service {serviceName} to stop...");

                // False only on the 30-second timeout; any other exception from the wait reaches
                // ChangeServicePath's catch.
                bool stopped = WaitForServiceToStop(service, serviceName);

                // If service still wasn't stopped, try to kill the process
                if (!stopped)
                {
                    service.Refresh();
                    if (service.Status != ServiceControllerStatus.Stopped)
                    {
                        LogMessage($"Attempting to kill SolmeFen.exe process...");
                        // Kills every process named SolmeFen, including one belonging to the other
                        // service name or started outside any service.
                        KillSolmeFenProcess();
                        // Fixed pause so the killed processes can exit before the registry is
                        // written.
                        Thread.Sleep(3000);
                    }
                }

                LogMessage($"Service {serviceName} stopped successfully.");
            }
        }

        private bool WaitForServiceToStop(ServiceController service, string serviceName)
        {
            try
            {
                // Times out with System.ServiceProcess.TimeoutException, which differs from
                // System.TimeoutException and is the only type caught here.
                service.WaitForStatus(ServiceControllerStatus.Stopped, TimeSpan.FromSeconds(30));
                return true;
            }
            catch (System.ServiceProcess.TimeoutException)
            {
                LogMessage($"Service did not stop within 30 seconds. Will attempt to kill process.");
                return false;
            }
        }

        private void EnsureProcessNotRunning()
        {
            // Runs whether or not a stop was attempted, so a StartPending service or a stray
            // SolmeFen process is also dealt with before the registry write.
            string stillRunningPath = GetRunningServiceProcessPath();

            if (stillRunningPath != null)
            {
                LogMessage($"ERROR: SolmeFen.exe is still running at: {stillRunningPath}");
                LogMessage("Force killing the process...");
                KillSolmeFenProcess();
                Thread.Sleep(3000);
            }
        }

        private void UpdateServiceRegistry(string serviceName, string newExePath)
        {
            LogMessage($"Updating registry ImagePath for {serviceName} to {newExePath}");
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey($@"SYSTEM\CurrentControlSet\Services\{serviceName}", true))
            {
                if (key != null)
                {
                    // Quoted so a path containing spaces, such as one under Program Files, is
                    // parsed as a single executable; any arguments the old value carried are
                    // dropped.
                    key.SetValue("ImagePath", $"\"{newExePath}\"");
                    LogMessage($"Registry updated successfully for {serviceName}");
                }
                else
                {
                    LogMessage($"ERROR: Could not open registry key for {serviceName}");
                    // Sends control to ChangeServicePath's catch, which restores the start mode
                    // and restarts the service if it had been running.
                    throw new InvalidOperationException($"Could not open registry key for {serviceName}");
                }
            }
        }

        private void RestoreServiceStartMode(string serviceName, ServiceStartMode originalStartMode)
        {
            LogMessage($"Re-enabling service {serviceName} with start mode: {originalStartMode}");
            // Errors in the write are logged inside SetServiceStartMode and do not stop the
            // restart that follows.
            SetServiceStartMode(serviceName, originalStartMode);
            Thread.Sleep(1000);
        }

        private void StartServiceWithRetry(ServiceController service, string serviceName, string expectedPath)
        {
            LogMessage($"Starting service {serviceName} with new path...");

            // Refresh to get current status
            service.Refresh();

            // Up to three attempts with 5-second pauses between them, each waiting up to 2
            // minutes, so a complete failure takes roughly 6 minutes 10 seconds before the
            // rethrow.
            int maxRetries = 3;
            for (int i = 0; i < maxRetries; i++)
            {
                try
                {
                    service.Start();
                    LogMessage($"Waiting for service {serviceName} to start...");

                    // Wait for the service to start with a longer timeout
                    service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(2));
                    LogMessage($"Service {serviceName} started successfully with new path.");

                    // Verify the service is running from the correct path
                    VerifyServiceRunningFromCorrectPath(expectedPath);
                    break;
                }
                catch (Exception ex)
                {
                    LogMessage($"Attempt {i + 1} to start service failed: {ex.Message}");
                    if (i < maxRetries - 1)
                    {
                        LogMessage($"Waiting 5 seconds before retry...");
                        Thread.Sleep(5000);
                        service.Refresh();
                    }
                    else
                    {
                        LogMessage($"ERROR: Failed to start service after {maxRetries} attempts.");
                        // Rethrows with the original stack so ChangeServicePath's catch runs
                        // TryRecoverService for one more start attempt.
                        throw;
                    }
                }
            }
        }

        private void VerifyServiceRunningFromCorrectPath(string expectedPath)
        {
            // Null means no readable SolmeFen process, and nothing is logged in that case.
            string actualPath = GetRunningServiceProcessPath();

            if (actualPath != null)
            {
                LogMessage($"Verified running process path: {actualPath}");
                if (actualPath.Equals(expectedPath, StringComparison.OrdinalIgnoreCase))
                {
                    LogMessage($"SUCCESS: Service is now running from the correct path.");
                }
                else
                {
                    LogMessage($"WARNING: Service started but process path does not match expected path.");
                }
            }
        }

        /// <summary>
        /// The start mode is restored before any restart because a Disabled service cannot be
        /// started.
        /// </summary>
        private void HandleServiceUpdateError(string serviceName, bool wasDisabled, ServiceStartMode originalStartMode, bool wasRunning, ServiceController service)
        {
            // Restore start mode if we changed it
            try
            {
                if (wasDisabled)
                {
                    LogMessage($"Error occurred. Attempting to restore original start mode: {originalStartMode}");
                    SetServiceStartMode(serviceName, originalStartMode);
                }
            }
            catch (Exception modeEx)
            {
                LogMessage($"Failed to restore start mode: {modeEx.Message}");
            }
            
            // Attempt to recover
            if (wasRunning)
            {
                // Depending on where the error occurred, the registry may already hold the new
                // path, so the restart uses whatever ImagePath now says.
                TryRecoverService(service);
            }
        }

        private void TryRecoverService(ServiceController service)
        {
            try
            {
                service.Refresh();
                // StartPending also counts as not running here, so Start may be called on a
                // starting service; any resulting exception is caught below.
                if (service.Status != ServiceControllerStatus.Running)
                {
                    LogMessage($"Attempting to restart service after error...");
                    service.Start();
                    service.WaitForStatus(ServiceControllerStatus.Running, TimeSpan.FromMinutes(1));
                    LogMessage($"Service restarted after error recovery.");
                }
            }
            catch (Exception recoveryEx)
            {
                LogMessage($"Failed to recover service: {recoveryEx.Message}");
            }
        }

        /// <summary>
        /// The registry Start DWORD maps directly onto the enum (0 Boot, 1 System, 2 Automatic, 3
        /// Manual, 4 Disabled). Errors are logged and Automatic is returned.
        /// </summary>
        private ServiceStartMode GetServiceStartMode(string serviceName)
        {
            ServiceStartMode startMode = ServiceStartMode.Automatic;
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey($@"SYSTEM\CurrentControlSet\Services\{serviceName}", false))
                {
                    if (key != null)
                    {
                        // A missing Start value is read as Automatic. The value is stored as a
                        // DWORD, so the boxed int unboxes straight to the enum.
                        startMode = (ServiceStartMode)key.GetValue("Start", (int)ServiceStartMode.Automatic);
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage($"Error getting service start mode: {ex}");
            }
            return startMode;
        }

        /// <summary>
        /// Writes only the Start value, so other start settings stored in the key are left
        /// untouched; errors are logged, never thrown, so callers cannot tell whether the write
        /// succeeded.
        /// </summary>
        private void SetServiceStartMode(string serviceName, ServiceStartMode startMode)
        {
            try
            {
                using (RegistryKey key = Registry.LocalMachine.OpenSubKey($@"SYSTEM\CurrentControlSet\Services\{serviceName}", true))
                {
                    if (key != null)
                    {
                        key.SetValue("Start", (int)startMode);
                        LogMessage($"Service {serviceName} start mode set to: {startMode}");
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage($"Error setting service start mode: {ex}");
            }
        }

        /// <summary>
        /// Returns the main-module path of the first SolmeFen process whose module can be read, or
        /// null. Reading MainModule can throw, for example when access is denied, and that process
        /// is skipped.
        /// </summary>
        private string GetRunningServiceProcessPath()
        {
            try
            {
                Process[] processes = Process.GetProcessesByName("SolmeFen");
                if (processes.Length > 0)
                {
                    foreach (Process process in processes)
                    {
                        try
                        {
                            return process.MainModule.FileName;
                        }
                        catch
                        {
                            // Can't access module, try the next process
                        }
                        finally
                        {
                            // Runs after FileName has been read into the return value, so
                            // disposing here does not affect the returned string.
                            process.Dispose();
                        }
                    }
                }
            }
            catch (Exception ex)
            {
                LogMessage($"Error getting running process path: {ex.Message}");
            }
            return null;
        }

        private void KillSolmeFenProcess()
        {
            try
            {
                // Matches by name only, so every SolmeFen process is targeted, wherever it was
                // started from.
                Process[] processes = Process.GetProcessesByName("SolmeFen");
                if (processes.Length > 0)
                {
                    LogMessage($"Found {processes.Length} SolmeFen.exe process(es) to kill.");
                    
                    foreach (Process process in processes)
                    {
                        try
                        {
                            string processPath = "unknown";
                            try
                            {
                                processPath = process.MainModule.FileName;
                            }
                            catch
                            {
                                // Can't access path, but we can still kill the process
                            }
                            
                            LogMessage($"Killing process ID {process.Id} at path: {processPath}");
                            process.Kill();
                            // Kill does not wait for the process to end; this waits up to 10
                            // seconds, and the result is not checked.
                            process.WaitForExit(10000);
                            LogMessage($"Process {process.Id} terminated.");
                        }
                        catch (Exception ex)
                        {
                            // An error here skips only this process; the loop goes on to the
                            // remaining ones.
                            LogMessage($"Error killing process {process.Id}: {ex.Message}");
                        }
                        finally
                        {
                            process.Dispose();
                        }
                    }
                }
                else
                {
                    LogMessage("No SolmeFen.exe processes found running.");
                }
            }
            catch (Exception ex)
            {
                LogMessage($"Error in KillSolmeFenProcess: {ex}");
            }
        }
        /// <summary>
        /// Static and swallows every exception, so a logging failure never interrupts monitoring or
        /// an update. Once the file exceeds 5,242,880 bytes, the next call overwrites it with a
        /// single truncation line before appending.
        /// </summary>
        private static void LogMessage(string logmessage)
        {
            try
            {
                const long MAX_LOG_SIZE = 5 * 1024 * 1024; // 5MB
                string path = Path.Combine(Path.GetTempPath(), "SDXLiteServiceMonitor.txt");

                // Check file size and truncate if needed
                if (File.Exists(path) && new FileInfo(path).Length > MAX_LOG_SIZE)
                {
                    File.WriteAllText(path, $"[{DateTime.Now}] Log truncated due to size limit\n");
                }

                logmessage = $"[{DateTime.Now}] {logmessage}";
                File.AppendAllText(path, logmessage + Environment.NewLine);
            }
            catch { }
        }

        /// <summary>
        /// Standard disposal pattern: releases the component container only when called from
        /// Dispose(), then lets ServiceBase release its own resources.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            components = new Container();
            this.ServiceName = "Service1";
        }
    }
}
