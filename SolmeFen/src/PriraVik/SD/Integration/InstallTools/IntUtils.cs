/*
 * Loads helper libraries at runtime from an install folder whose path comes from the local machine
 * registry, and uses them to read application details, write log entries and report progress
 * percentages. Each public call reads the registry, joins the folder with a configured file name,
 * loads that assembly, and creates a configured type by name behind an interface. Nothing is
 * cached, so every call repeats the registry read and the load. Errors are caught rather than
 * passed on: application details stay at their defaults, progress reports are dropped, and log
 * text goes to a file in the temp folder.
 */
using System;
using System.Reflection;
using System.IO;
using PriraVik.SD.Interfaces;
using PriraVik.SD.Entities;
using SolmeFen;

namespace PriraVik.SD.Integration.InstallTools
{
    class IntUtils
    {
        static public string GetBinLocation()
        {
            string strSubKey = IntSettings.Default.InstallRegKey;
            string strValueName = IntSettings.Default.InstallRegValue;
            
            string strFolderName = IntSettings.Default.BinFolder;

            // If the subkey is absent, OpenSubKey returns null and GetValue throws; a value that
            // is not a string fails the cast; every caller here catches both.
            string strINSTALLDir = (string)Microsoft.Win32.Registry.LocalMachine.OpenSubKey(strSubKey).GetValue(strValueName);

            return Path.Combine(strINSTALLDir, strFolderName);
        }



        // Load a single assembly from a file path (no recursion through child folders)
        private static Assembly LoadAssemblyFromFolder(string assemblyPath, string probeFolder)
        {
            if (string.IsNullOrEmpty(assemblyPath))
            {
                throw new ArgumentNullException(nameof(assemblyPath));
            }

            if (string.IsNullOrEmpty(probeFolder))
            {
                // With no probe folder given, dependencies are looked for beside the loaded file
                // itself.
                probeFolder = Path.GetDirectoryName(assemblyPath);
            }

            // The ResolveEventHandler is fired if the CLR fails to resolve an assembly reference, 
            // e.g. for referenced assemblies.
            ResolveEventHandler resolveHandler = (sender, args) =>
            {
                try
                {
                    // Only the simple name is kept, so a request for any version or culture of a
                    // library is probed as that name plus ".dll" in the probe folder.
                    var name = new AssemblyName(args.Name).Name;
                    var assemblyFile = Path.Combine(probeFolder, name + ".dll");
                    if (File.Exists(assemblyFile))
                    {
                        return Assembly.LoadFrom(assemblyFile);
                    }
                }
                catch
                {
                }
                // Returning null tells the runtime this handler could not resolve the reference.
                return null;
            };

            try
            {
                // The handler is attached only for this load and removed in finally even if
                // loading throws, so references resolved after this method returns do not probe
                // the folder.
                AppDomain.CurrentDomain.AssemblyResolve += resolveHandler;
                return Assembly.LoadFrom(assemblyPath);
            }
            finally
            {
                AppDomain.CurrentDomain.AssemblyResolve -= resolveHandler;
            }
        }

        static public ApplicationInformation GetApplicationInformation()
        {
            ApplicationInformation appInfo = new ApplicationInformation();

            try
            {
                string strBinLocation = GetBinLocation();
                string strDllPath = Path.Combine(strBinLocation, IntSettings.Default.AppInterfaceDLL);

                if (File.Exists(strDllPath))
                {
                    // CreateInstance matches the type name ignoring case and returns null if no
                    // type matches, so the calls below throw and are logged, leaving appInfo at
                    // its defaults.
                    IAppInterface appInterface = (IAppInterface)LoadAssemblyFromFolder(strDllPath, strBinLocation).CreateInstance(IntSettings.Default.AppInterfaceLocation, true);

                    appInfo.Application = appInterface.GetSoftwareApplication();
                    appInfo.SoftwareVersion = appInterface.GetSoftwareVersion();
                    appInfo.BinLocation = appInterface.GetBinLocation();
                    appInfo.DataLocation = appInterface.GetDataLocation();
                    appInfo.MasterMeter = appInterface.GetMasterMeter();
                }
            }
            catch (Exception ex)
            {
                LogMessage("Exception in GetApplicationInformation: " + ex.ToString(), LogSeverity.Error);
            }

            return appInfo;
        }

        static public void LogMessage(LogItem li)
        {
            try
            {
                if (li.LogText != null && li.LogText.Length > 5000)
                {
                    // This warning goes through the same method first; it is far under 5000
                    // characters, so the recursion ends after one level.
                    LogMessage("Log message truncated to 5000 characters. Original message length: " + li.LogText.Length.ToString(), LogSeverity.Warning);
                    li.LogText = li.LogText.Substring(0, 5000);
                }

                string strBinLocation = GetBinLocation();
                string strDllPath = Path.Combine(strBinLocation, IntSettings.Default.LoggingDLL);

                // If the logging library file is absent, the entry goes to the backup file.
                if (File.Exists(strDllPath))
                {
                    ILogging logging = (ILogging)LoadAssemblyFromFolder(strDllPath, strBinLocation).CreateInstance(IntSettings.Default.LoggingLocation, true);
                    logging.LogMessage(li);
                }
                else
                {
                    BackupLogMessage(li.LogText, null);
                }
            }
            catch (Exception ex)
            {
                // Registry, load and creation failures all end here, so both the exception and the
                // text reach the backup file.
                BackupLogMessage(li.LogText, ex);
            }
        }

        static public void LogMessage(string logmessage, LogSeverity severity)
        {
            LogMessage(new LogItem() { LogText = logmessage, Severity = severity });
        }

        static public void PublishPercentage(int percentage)
        {
            try
            {
                string strBinLocation = GetBinLocation();
                string strDllPath = Path.Combine(strBinLocation, IntSettings.Default.PublishingDLL);

                if (File.Exists(strDllPath))
                {
                    IPublishing publishing = (IPublishing)LoadAssemblyFromFolder(strDllPath, strBinLocation).CreateInstance(IntSettings.Default.PublishingLocation, true);
                    // Any failure is swallowed, so a progress report can never interrupt the
                    // caller.
                    publishing.PublishPercentage(percentage);
                }
            }
            catch
            {
            }
        }

        // Fallback logging to a temp file when the logging library is not available
        private static void BackupLogMessage(string logmessage, Exception ex)
        {
            try
            {
                string strLogFile = Path.Combine(Path.GetTempPath(), "SDXLiteNoLoggingInstalled.txt");

                // Once the file passes 5242880 bytes (5 MB), it is overwritten with one notice
                // line, so it restarts instead of growing further.
                if (File.Exists(strLogFile) && new FileInfo(strLogFile).Length > 5242880L)
                {
                    File.WriteAllText(strLogFile, "Log truncated due to size limit\n");
                }

                if (ex != null)
                {
                    // The exception gets its own timestamped line ahead of the message line.
                    File.AppendAllText(strLogFile, string.Format("[{0}] ", DateTime.Now) + ex.ToString() + Environment.NewLine);
                }

                File.AppendAllText(strLogFile, string.Format("[{0}] ", DateTime.Now) + logmessage + Environment.NewLine);
            }
            catch
            {
            }
        }
    }
}
