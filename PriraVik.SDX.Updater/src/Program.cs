using System.ServiceProcess;

namespace PriraVik.SDX.Updater
{
    internal static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        private static void Main()
        {
            // Blocks until the service stops, and is meant to be started by the Service Control
            // Manager.
            ServiceBase.Run(new ServiceBase[]
            {
                new SDXUpdaterService()
            });
        }
    }
}
