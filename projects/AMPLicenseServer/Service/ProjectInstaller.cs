/*
 * Registers the service with Windows and sets up its shared license folder. The two installers
 * built in InitializeComponent make it run as LocalSystem and start automatically under the name
 * "AMP License Server". After install, OnAfterInstall sets the server path and creates that
 * folder. After commit, OnCommitted tries to start the service; if that fails, it shows a message
 * box and logs the error.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration.Install;
using System.ServiceProcess;
using System.Windows.Forms;
using MelsaRia.Tools;
using MelsaRia.Licensing;

namespace AMP.LicenseServer.Service
{
    /// <summary>
    /// This attribute lets installer tools, such as InstallHelper when Program gets --install, find
    /// and run this class.
    /// </summary>
    [RunInstallerAttribute(true)]
    public class ProjectInstaller : Installer
    {
        private System.ComponentModel.IContainer components;
        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;

        public ProjectInstaller()
        {
            InitializeComponent();
        }

        private void serviceProcessInstaller1_AfterInstall(object sender, InstallEventArgs e) { }
        private void serviceInstaller1_AfterInstall(object sender, InstallEventArgs e) { }

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        } // Dispose

        protected override void OnAfterInstall(System.Collections.IDictionary savedState)
        {
            base.OnAfterInstall(savedState);

            try
            {
                // This could be setup for each user, but that makese msi's very tricky... 
                // This way no cleanup, plus each user shares the concurrent pool of users which is really the default we want to shoot for on license servers
                string commonDataFolder = @"C:\Users\Public";
                // Falls back to the machine-wide application data folder when the public users
                // folder is absent.
                if (!System.IO.Directory.Exists(commonDataFolder))
                {
                    commonDataFolder = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
                }
                string path = System.IO.Path.Combine(commonDataFolder, "AMPLicenses");

                // The path is handed to AmpLM first, then the directory is created;
                // CreateDirectory does nothing if the folder already exists.
                AmpLM.SetServerPathForAdmin(path);
                string oldPath = AmpLM.GetServerPath();
                System.IO.Directory.CreateDirectory(path);

            }
            catch
            {
                // Rethrowing lets the installer see the failure instead of finishing with no
                // server path.
                throw;
            }
        } // OnAfterInstall

        protected override void OnCommitted(System.Collections.IDictionary savedState)
        {
            // This should be running now, but start it anyway
            try
            {
                // This name must match the ServiceName set in InitializeComponent and in
                // AMPLSService.
                ServiceController myService = new ServiceController("AMP License Server");

                myService.Start();
            }
            catch (Exception ex)
            {
                MessageBox.Show("Please manually start the AMP License Server service.");
                axLogging.LogErrorMessage(ex);
            }
        } // OnCommitted

        protected override void OnBeforeInstall(System.Collections.IDictionary savedState)
        {
        } // OnBeforeInstall

        /// <summary>
        /// Both installers go into Installers, so install and uninstall register and remove the
        /// process account and the service together.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Account = System.ServiceProcess.ServiceAccount.LocalSystem;
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            this.serviceProcessInstaller1.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.serviceProcessInstaller1_AfterInstall);
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.Description = "MelsaRia -Manages concurrent licenses";
            this.serviceInstaller1.DisplayName = "AMP License Server";
            this.serviceInstaller1.ServiceName = "AMP License Server";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            this.serviceInstaller1.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.serviceInstaller1_AfterInstall);
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});
        } // InitializeComponent

    } // ProjectInstaller
} // AMP.LicenseServer.Service
