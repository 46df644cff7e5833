/*
 * Registers the X9SQL service with Windows at install time. The RunInstaller attribute lets
 * install tooling find this Installer, and InitializeComponent adds a process installer and a
 * service installer to it. The service is set to start automatically and to run under a user
 * account whose credentials come from Program.
 */
using System.Collections.Generic;
using System.Configuration.Install;
using System.ServiceProcess;

namespace X9SQL.Service
{
    [System.ComponentModel.RunInstaller(true)]
    public class ProjectInstaller : Installer
    {
        public ProjectInstaller()
        {
            InitializeComponent();
            // These three assignments must follow InitializeComponent, which creates
            // serviceProcessInstaller1 and sets Username and Password to null. Placed earlier,
            // they would hit a null field or be overwritten.
            this.serviceProcessInstaller1.Account = ServiceAccount.User;
            this.serviceProcessInstaller1.Username = Program.Username;
            this.serviceProcessInstaller1.Password = Program.Password;
        }

        private void serviceProcessInstaller1_AfterInstall( object sender, InstallEventArgs e )
        {

        }

        private void serviceInstaller1_AfterInstall( object sender, InstallEventArgs e )
        {

        }

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary> 
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose( bool disposing )
        {
            if ( disposing && ( components != null ) )
            {
                components.Dispose();
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.serviceProcessInstaller1 = new System.ServiceProcess.ServiceProcessInstaller();
            this.serviceInstaller1 = new System.ServiceProcess.ServiceInstaller();
            // 
            // serviceProcessInstaller1
            // 
            this.serviceProcessInstaller1.Password = null;
            this.serviceProcessInstaller1.Username = null;
            this.serviceProcessInstaller1.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.serviceProcessInstaller1_AfterInstall);
            // 
            // serviceInstaller1
            // 
            this.serviceInstaller1.Description = "MelsaRia - Processes X9 files";
            this.serviceInstaller1.DisplayName = "X9SQL Service2x";
            this.serviceInstaller1.ServiceName = "X9SQL Service2x";
            this.serviceInstaller1.StartType = System.ServiceProcess.ServiceStartMode.Automatic;
            this.serviceInstaller1.AfterInstall += new System.Configuration.Install.InstallEventHandler(this.serviceInstaller1_AfterInstall);
            // 
            // ProjectInstaller
            // 
            this.Installers.AddRange(new System.Configuration.Install.Installer[] {
            this.serviceProcessInstaller1,
            this.serviceInstaller1});

        }

        #endregion

        private System.ServiceProcess.ServiceProcessInstaller serviceProcessInstaller1;
        private System.ServiceProcess.ServiceInstaller serviceInstaller1;
    }
}
