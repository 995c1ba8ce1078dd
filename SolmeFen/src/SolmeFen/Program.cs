/*
 * Picks one mode from a single switch argument: install, uninstall, run in the console, or run as
 * a Windows service under the Service Control Manager.
 */
using System;
using System.ServiceProcess;

namespace SolmeFen
{
    static class Program
    {
        static void Main(string[] args)
        {
            var servicesToRun = new ServiceBase[]
            {
                new SDXLiteService()
            };

            // A switch is exactly one argument, longer than one character, starting with '-' or
            // '/'; for example "/C" becomes "c" after Substring and ToLower.
            if (args != null && args.Length == 1 && args[0].Length > 1 && (args[0][0] == '-' || args[0][0] == '/'))
            {
                var arg = args[0].Substring(1).ToLower();
                switch(arg)
                {
                    case "install":
                    case "i":
                        SelfInstaller.InstallMe();
                        break;
                    case "uninstall":
                    case "u":
                        SelfInstaller.UninstallMe();
                        break;
                    case "console":
                    case "c":
                        ((SDXLiteService)servicesToRun[0]).RunConsole(args);
                        break;
                }
            }
            else
            {
                // Without a switch, ServiceBase.Run blocks until the Service Control Manager stops
                // the service.
                ServiceBase.Run(servicesToRun);
            }            
        }
    }
}
