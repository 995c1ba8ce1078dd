using PriraVik.SD.Entities;
using PriraVik.SD.Integration;
using PriraVik.SD.Interfaces;
using System;
using System.ComponentModel;
using System.Linq;
using System.ServiceModel;
using System.ServiceModel.Channels;
using System.ServiceModel.Description;
using System.ServiceProcess;
using System.Threading;
using static PriraVik.SD.Integration.InstallTools.IntUtils;

namespace SolmeFen
{
    public class SDXLiteService : ServiceBase
    {
        private ServiceHost host;
        private IContainer components;

        public SDXLiteService()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Start the WCF host with TCP and Named Pipe endpoints, falling back to Named Pipe only if the TCP port is in use
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            // Create the base addresses for the host
            Uri baseAddressPipe = new Uri("net.pipe://localhost/fswd");
            Uri baseAddressTcp = new Uri("net.tcp://localhost:" + Properties.Settings.Default.PortNumber + "/fswd");
            try
            {
                // Open the host with TCP
                LogMessage($"Starting WCF host with TCP and Named Pipe endpoints.", LogSeverity.Informational);
                host = CreateServiceHost(baseAddressPipe, baseAddressTcp);
                host.Open();
            }
            catch(AddressAlreadyInUseException exTcp)
            {
                // The TCP port is already in use. Shut down the TCP endpoint and start named pipe only
                LogMessage($"TCP port in use. Falling back to named pipe only. {exTcp}", LogSeverity.Warning);
                try { host?.Abort(); } catch { }
                try
                {
                    host = CreateServiceHost(baseAddressPipe, null);
                    host.Open();
                }
                catch(Exception exPipe)
                {
                    LogMessage($"Failed to open WCF host with named pipe fallback: {exPipe}", LogSeverity.Error);
                }
            }
            catch(Exception ex)
            {
                // The named pipe endpoint is already in use or some other issue exists
                LogMessage($"Failed to open WCF host: {ex}", LogSeverity.Error);
            }

            // Background service tasks
            var agentThread = new Thread(() => RunAgentTasks()) { IsBackground = true };
            agentThread.Start();

            var eulaThread = new Thread(() => RunGSMEulaTask()) { IsBackground = true };
            eulaThread.Start();
        }

        /// <summary>
        /// Creates the WCF service host.
        /// </summary>
        /// <param name="pipeBaseAddress">Named Pipe base address for the host e.g. <b>new Uri("net.pipe://localhost/fswd")</b></param>
        /// <param name="tcpBaseAddress">TCP base address for the host e.g. <b>new Uri("net.tcp://localhost:" + Properties.Settings.Default.PortNumber + "/fswd")</b></param>
        /// <returns>The service host</returns>
        private static ServiceHost CreateServiceHost(Uri pipeBaseAddress, Uri tcpBaseAddress)
        {
            // Create a uri array with the supported endpoint base addresses (with and without TCP endpoint)
            var uris = tcpBaseAddress != null ? new Uri[] { pipeBaseAddress, tcpBaseAddress } : new Uri[] { pipeBaseAddress };   
            var serviceHost = new ServiceHost(typeof(IntegrationLib), uris);

            // Create the service metadata behavior
            ServiceMetadataBehavior smd = new ServiceMetadataBehavior() { HttpGetEnabled = false };
            smd.MetadataExporter.PolicyVersion = PolicyVersion.Policy15;
            serviceHost.Description.Behaviors.Add(smd);

            // Shared binding configuration
            var pipeTimeout = new TimeSpan(23, 0, 0);
            // Create the named pipe binding
            NetNamedPipeBinding binding = new NetNamedPipeBinding(NetNamedPipeSecurityMode.None)
            {
                MaxBufferPoolSize = Int64.MaxValue,
                MaxReceivedMessageSize = Int32.MaxValue,
                SendTimeout = pipeTimeout,
                CloseTimeout = pipeTimeout,
                ReceiveTimeout = pipeTimeout,
                OpenTimeout = pipeTimeout
            };

            // Add the named pipe MEX endpoint
            serviceHost.AddServiceEndpoint(
                "IMetadataExchange",
                MetadataExchangeBindings.CreateMexNamedPipeBinding(),
                "mex_pipe");

            // Add the named pipe service endpoint
            serviceHost.AddServiceEndpoint(
                    typeof(IIntegration),
                    binding,
                    pipeBaseAddress
            );

            // Configure the TCP endpoint if a TCP base address was provided
            if(tcpBaseAddress != null)
            {
                // Shared binding configuration
                var tcpTimeout = new TimeSpan(23, 0, 0);
                // Create the network TCP binding
                NetTcpBinding bindingTcp = new NetTcpBinding(SecurityMode.Transport)
                {
                    MaxBufferPoolSize = Int64.MaxValue,
                    MaxReceivedMessageSize = Int32.MaxValue,
                    SendTimeout = tcpTimeout,
                    CloseTimeout = tcpTimeout,
                    ReceiveTimeout = tcpTimeout,
                    OpenTimeout = tcpTimeout
                };

                // Add the TCP MEX endpoint
                serviceHost.AddServiceEndpoint(
                    "IMetadataExchange",
                    MetadataExchangeBindings.CreateMexTcpBinding(),
                    "mex_tcp");

                // Add the TCP service endpoint
                serviceHost.AddServiceEndpoint(
                        typeof(IIntegration),
                        bindingTcp,
                        tcpBaseAddress
                );
            }

            return serviceHost;
        }

        /// <summary>
        /// Run GSM Eula download task. Runs every hour plus a random minute offset
        /// </summary>
        private void RunGSMEulaTask()
        {
            // Add random minutes offset
            var random = new Random();
            int offsetMinutes = random.Next(60);
            int sleepMinutes = 60 + offsetMinutes;

            // Start the loop.
            while (true)
            {
                var library = new IntegrationLib();
                try
                {
                    if (library.GetApplicationInformation().Application != "GSM")
                    {
                        // Stop running this service if the application is not GSM
                        library.LogMessage($"Service not required for this application. Exiting RunGSMEulaTask.", LogSeverity.Warning);
                        break;
                    }

                    // Download new EULAs
                    library.DownloadGSMEulas("GE");
                }
                catch (Exception ex)
                {
                    LogMessage($"Unexpected error in RunGSMEulaTask: {ex}", LogSeverity.Error);
                }

                library.LogMessage($"Sleeping for {sleepMinutes} minutes", LogSeverity.Informational);
                // Sleep for some time
                Thread.Sleep(TimeSpan.FromMinutes(sleepMinutes));
            }
        }

        /// <summary>
        /// Run the heartbeat, emergency package, and delta package tasks. Runs on the heartbeat schedule, 30 minutes by default.
        /// </summary>
        private void RunAgentTasks()
        {
            var random = new Random();
            int soon = 0;

            // Start the loop for executing scheduled heartbeats
            while (true)
            {
                try
                {
                    var library = new IntegrationLib();

                    // Newer application versions implement the heartbeat themselves.
                    var info = library.GetApplicationInformation();
                    if (string.IsNullOrWhiteSpace(info.Application)
                        || string.IsNullOrWhiteSpace(info.SoftwareVersion)
                        || info.Application == "FXRS" && double.Parse(info.SoftwareVersion) >= 2009
                        || info.Application == "CAFE" && double.Parse(info.SoftwareVersion) >= 3900
                        || info.Application == "GSM" && double.Parse(info.SoftwareVersion) >= 2500)
                    {
                        // Stop running this service if the version requirements are met
                        library.LogMessage($"Service not required for this application version. Exiting RunAgentTasks.", LogSeverity.Warning);
                        break;
                    }

                    // Run heart beat
                    var result = new HeartBeatResponse();
                    try
                    {
                        result = library.RunHeartbeat();
                    }
                    catch (Exception ex)
                    {
                        library.LogMessage($"Error running heartbeat {ex}", LogSeverity.Informational);
                    }

                    // Check for emergency package
                    try
                    {
                        if (result?.IsEmergencyPackageStaged == true)
                        {
                            library.DownloadAndExecutePackages("EMGY", false, false);
                        }
                    }
                    catch (Exception ex)
                    {
                        library.LogMessage($"Error in executing emergency packages {ex}", LogSeverity.Error);
                    }

                    // Check for delta packages
                    try
                    {
                        library.DownloadAndExecutePackages("A", true, true);
                    }
                    catch (Exception ex)
                    {
                        library.LogMessage($"Error in executing FXRS delta packages {ex}", LogSeverity.Error);
                    }

                    // Get next scheduled interval
                    var heartbeatSchedule = result?.Schedule?.FirstOrDefault(item => item.ScheduleName.ToLower().Contains("heartbeat"))?.FrequencyMin;
                    if (heartbeatSchedule == null || heartbeatSchedule <= 0)
                    {
                        library.LogMessage($"Heartbeat schedule not found or invalid, defaulting to 30 minutes", LogSeverity.Informational);
                        heartbeatSchedule = 30;
                    }

                    if (soon != heartbeatSchedule)
                    {
                        // Add custom random offset if this is not a soon run
                        int randomOffset = random.Next(heartbeatSchedule.Value + 1);
                        library.LogMessage($"Waiting for random delay {randomOffset} minutes", LogSeverity.Informational);
                        Thread.Sleep(TimeSpan.FromMinutes(randomOffset));
                    }
                    soon = heartbeatSchedule.Value;

                    library.LogMessage($"Sleeping for {soon} minutes", LogSeverity.Informational);
                    // Sleep for some time
                    Thread.Sleep(TimeSpan.FromMinutes(soon));
                }
                catch (Exception ex)
                {
                    LogMessage($"Unexpected error in RunAgentTasks: {ex}", LogSeverity.Error);
                    LogMessage($"Sleeping for 5 minutes", LogSeverity.Informational);

                    // Keep the loop running. Sleep for 5 minutes.
                    Thread.Sleep(TimeSpan.FromMinutes(5));
                }
            }
        }

        /// <summary>
        /// Runs the service from a command line until Enter is pressed
        /// </summary>
        /// <param name="args"></param>
        internal void RunConsole(string[] args)
        {
            OnStart(args);
            Console.WriteLine("Press Enter to stop.");
            Console.ReadLine();
            OnStop();
        }

        protected override void OnStop()
        {
            if (host != null)
            {
                // A host that failed to open is faulted, and Close would throw
                if (host.State == CommunicationState.Faulted)
                {
                    host.Abort();
                }
                else
                {
                    host.Close();
                }
                host = null;
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            this.components = new System.ComponentModel.Container();
            this.ServiceName = "Service1";
        }
    }
}
