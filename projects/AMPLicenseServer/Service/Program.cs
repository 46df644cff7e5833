using System;
using System.ServiceProcess;
using System.Reflection;
using System.Configuration.Install;

namespace AMP.LicenseServer.Service
{
    static class Program
    {
        /// <summary>
        /// The main entry point for the application.
        /// </summary>
        static void Main(string[] args)
        {
            // When run from a console, the service starts in process and runs until Enter is
            // pressed. --install and --uninstall register or remove it through the installer
            // classes. Mono reports no interactive user, so under Mono it always runs this way.
            if (Environment.UserInteractive || Type.GetType("Mono.Runtime") != null)
            {
                string parameter = string.Empty;
                if (args.Length != 0)
                {
                    parameter = args[0];
                }

                switch (parameter)
                {
                    case "--install":
                        try
                        {
                            // Errors are swallowed here, so a failed install or uninstall is not
                            // reported by this process.
                            ManagedInstallerClass.InstallHelper(new string[] { Assembly.GetExecutingAssembly().Location });
                        }
                        catch (Exception)
                        {
                            // Messages done in the web CA
                        }
                        break;

                    case "--uninstall":
                        try
                        {
                            ManagedInstallerClass.InstallHelper(new string[] { "/u", Assembly.GetExecutingAssembly().Location });
                        }
                        catch (Exception)
                        {
                            // Messages done in the web CA
                        }
                        break;

                    default:
                        AMPLSService AMPLSService = new Service.AMPLSService();
                        AMPLSService.StartMe();
                        Console.ReadLine();
                        AMPLSService.StopMe();
                        break;
                }
            }
            else
            {
                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[]  { new AMPLSService() };
                ServiceBase.Run(ServicesToRun);
            }
        } // Main
    }
}
