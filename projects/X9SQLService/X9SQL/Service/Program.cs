/*
 * Entry point that runs the service either under the service control manager or from a console. In
 * console mode the first argument picks one of three actions: install the service, uninstall it,
 * or run it in this process until Enter is pressed. For install, the second and third arguments
 * are stored in the static Username and Password fields before InstallHelper runs. Without a
 * console, the service is handed to ServiceBase.Run.
 */
using System;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Reflection;
using System.Threading;

namespace X9SQL.Service
{
    static class Program
    {
        /// <summary>
        /// Assigned only in the --install branch; they hold empty strings when fewer than three
        /// arguments are given.
        /// </summary>
        internal static string Username;
        internal static string Password;

        static void Main(string[] args)
        {
            // False when started by the service control manager, and true when run from a console.
            // Mono reports UserInteractive false always, so under Mono it runs in console mode.
            if (Environment.UserInteractive || Type.GetType("Mono.Runtime") != null)
            {
                string parameter = "";
                string account = "";
                string password = "";

                if (args.Length > 0)
                {
                    parameter = args[0];
                }

                // Account and password are read only when three or more arguments exist, so
                // "--install user" installs with an empty account and password.
                if (args.Length > 2)
                {
                    account = args[1];
                    password = args[2];
                }

                // Anything other than the two switches, including no argument at all, falls to
                // default and runs the service in this console.
                switch (parameter)
                {
                    case "--install":
                        try
                        {
                            Username = account;
                            Password = password;
                            ManagedInstallerClass.InstallHelper(new[] {Assembly.GetExecutingAssembly().Location});
                        }
                        catch (Exception)
                        {
                        }

                        break;
                    case "--uninstall":
                        try
                        {
                            // The "/u" switch tells InstallHelper to uninstall the installers in
                            // this executable.
                            ManagedInstallerClass.InstallHelper(new[] {"/u", Assembly.GetExecutingAssembly().Location});
                        }
                        catch (Exception)
                        {
                        }

                        break;
                    default:
                        var X9 = new X9SQLService();
                        X9.StartMe();
                        // Blocks until a line is read, so pressing Enter stops the service.
                        Console.ReadLine();
                        X9.StopMe();
                        Console.WriteLine("** Console application is closing in a 3 seconds **");
                        Thread.Sleep(3000);
                        break;
                }
            }
            else
            {
                ServiceBase[] ServicesToRun;
                ServicesToRun = new ServiceBase[]
                                {
                                    new X9SQLService()
                                };
                // Blocks until the service stops; the service control manager calls OnStart and
                // OnStop, which forward to StartMe and StopMe.
                ServiceBase.Run(ServicesToRun);
            }//End if
        } //End static method definition
    }
}
