/*
 * Both directions build an AssemblyInstaller over this assembly, which runs the installers marked
 * with RunInstaller, such as the one that registers the service.
 */
using System.Collections;
using System.Configuration.Install;

namespace SolmeFen
{
    /// <summary>
    /// Installs or uninstalls this exe as a Windows service through the installers it holds.
    /// </summary>
    public static class SelfInstaller
    {
        public static void InstallMe()
        {
            using (var installer = CreateInstaller())
            {
                IDictionary state = new Hashtable();
                // Install and Commit share one state dictionary, and a failure in either rolls
                // back with that same state before the exception is rethrown.
                try
                {
                    installer.Install(state);
                    installer.Commit(state);
                }
                catch
                {
                    installer.Rollback(state);
                    throw;
                }
            }
        }

        public static void UninstallMe()
        {
            using (var installer = CreateInstaller())
            {
                // Uninstalling starts from an empty state.
                installer.Uninstall(new Hashtable());
            }
        }

        private static AssemblyInstaller CreateInstaller()
        {
            return new AssemblyInstaller(typeof(SelfInstaller).Assembly, null) { UseNewContext = true };
        }
    }
}
