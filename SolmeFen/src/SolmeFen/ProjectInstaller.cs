using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;

namespace SolmeFen
{
    /// <summary>
    /// Registers SolmeFen.exe as the FSWDService Windows service, started automatically under
    /// LocalSystem.
    /// </summary>
    [RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            Installers.Add(new ServiceProcessInstaller { Account = ServiceAccount.LocalSystem });
            Installers.Add(new ServiceInstaller { ServiceName = "FSWDService", StartType = ServiceStartMode.Automatic });
        }
    }
}
