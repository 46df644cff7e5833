using System;
using System.Collections.Generic;
using System.Threading;
using System.Reflection;
using System.Timers;
using System.Diagnostics;
using System.IO;
using System.ComponentModel;

using System.ServiceProcess;
using MelsaRia.Tools;
using MelsaRia.Licensing;
using MelsaRia.Tools.Extensions;
using AMP.LicenseServer.Refresh;

namespace AMP.LicenseServer.Service
{
    public class AMPLSService : ServiceBase
    {
        public AMPLSService()
        {
            InitializeComponent();
        }

        private DateTime? m_dtLastRefresh;
        private DateTime? m_dtLicMgrLastModified;
        private System.ComponentModel.IContainer components;
        private List<string> m_sPrimaryFileNames = new List<string>();
        private List<string> m_sSecondaryFileNames = new List<string>();
        private System.Timers.Timer timer;

        public void StartMe()
        {
            axLogging.LogInformationMessage("Starting license server...");

            if (AmpLM.LicServer_IsLicenseServer() != 1)
            {
                axLogging.LogWarningMessage("A License Server license is required.");
            }

            timer = new System.Timers.Timer(5000); // Checks every 5 seconds
            timer.Elapsed += new ElapsedEventHandler(RefreshTimer_Elapsed);
            timer.Enabled = true; // Enable it
            timer.Start(); // Start the timer
            axLogging.LogInformationMessage("License Server started.  Version " + Assembly.GetExecutingAssembly().GetName().Version.ToString());
        } // StartMe

        public void StopMe()
        {
            timer.Stop();
        } // StopMe


        /// <summary>
        /// This is how the Windows service is started, don't change it.
        /// </summary>
        /// <param name="args"></param>
        protected override void OnStart(string[] args)
        {
            StartMe();
        } // OnStart


        /// <summary>  
        /// This is how the Windows service is stopped, don't change it.
        /// </summary>
        protected override void OnStop()
        {
            StopMe();
        } // OnStop


        /// <summary>
        /// Refresh the concurrent licenses for a single server location.  Handles multiple Controller types.
        /// </summary>
        /// <param name="sFolder"></param>
        /// <param name="sLicenseFileNames"></param>
        private void Refresh(string sFolder, ref List<string> sLicenseFileNames)
        {
            try
            {
                if (!Directory.Exists(sFolder))
                {
                    Directory.CreateDirectory(sFolder);
                }
                Refresher.RefreshRoamingUserLicenses(sFolder, out sLicenseFileNames);
                // This is set only when the refresh did not throw. While it stays null, every tick
                // attempts a full refresh.
                m_dtLastRefresh = DateTime.Now;
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
            }
        } // Refresh


        /// <summary>
        /// Check to see if the registry folder has changed; may need to delete old concurrent licenses.
        /// </summary>
        /// <param name="sFolder">Current folder</param>
        /// <param name="sLastFolder">Prior folder</param>
        /// <returns>True if changed</returns>
        private bool FolderChanged(string sFolder, string sLastFolder)
        {
            // An empty current folder never counts as a change, so files in the last known folder
            // are kept. The comparison is case-insensitive.
            if (string.IsNullOrEmpty(sFolder))
            {
                if (!string.IsNullOrEmpty(sLastFolder))
                {
                    axLogging.LogWarningMessage("The folder from the registry is empty.  This is either because the registry cannot be accessed or the folder is supposed to be empty.");
                }
                return false;  // NO changes are done if there is no server, otherwise every time this service is restarted all concurrent licenses will fail.
            }

            return sFolder.ToUpper() != sLastFolder.ToUpper();
        } // FolderChanged


        /// <summary>
        /// Check to see if the primary folder has changed
        /// </summary>
        /// <returns></returns>
        private bool PrimaryFolderChanged()
        {
            return FolderChanged(AmpLM.GetServerPath(), SettingsServer.Default.LastPrimaryFolder);
        } // PrimaryFolderChanged


        /// <summary>
        /// Check to see if the secondary folder has changed
        /// </summary>
        /// <returns></returns>
        private bool SecondaryFolderChanged()
        {
            return FolderChanged(AmpLM.GetServerPath2(), SettingsServer.Default.LastSecondaryFolder);
        } // SecondaryFolderChanged


        /// <summary>
        /// Delete old concurrent licenses when the folders change.
        /// </summary>
        private void DeleteOldLicenses()
        {
            // Compares the current folders with the last saved ones. It must run before RefreshAll
            // saves the new folders, or the change is no longer seen and the old files remain.
            string strPath = "", strPath2 = "";

            try
            {
                if (PrimaryFolderChanged())
                {
                    Refresher.DeleteRoamingUserLicenses(SettingsServer.Default.LastPrimaryFolder);
                }
                if (SecondaryFolderChanged())
                {
                    Refresher.DeleteRoamingUserLicenses(SettingsServer.Default.LastSecondaryFolder);
                }
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(String.Format("Unable to delete old licenses for {0} {1}. {2}", strPath, strPath2, ex.Message));
            }
        } // DeleteOldLicenses


        /// <summary>
        /// Check that all license files still exist.  Handle network issues, where the server path is available later.
        /// </summary>
        /// <param name="sLicenseFileNames"></param>
        /// <param name="strFolder"></param>
        /// <returns></returns>
        private bool FilesStillExist(ref List<string> sLicenseFileNames, string strFolder)
        {
            // Returns true when the folder is missing or unreachable, on an exception, or when the
            // list is empty. Only a file confirmed missing in a reachable folder forces a refresh.
            bool bStillExist = true;

            try
            {
                bool bIsAccessible = false; // Is the server accessible?
                if (!string.IsNullOrEmpty(strFolder) && System.IO.Directory.Exists(strFolder))
                {
                    bIsAccessible = true;
                }

                if (bIsAccessible)
                {
                    foreach (string sFileName in sLicenseFileNames)
                    {
                        if (!System.IO.File.Exists(sFileName)) { bStillExist = false; break; }
                    }
                }
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
            }

            return bStillExist;
        } // FilesStillExist


        /// <summary>
        /// Refresh all concurrent licenses for all primary and secondary server locations.
        /// Deletes old ones if the server paths change.
        /// </summary>
        private void RefreshAll()
        {
            string sPrimaryFolder = "", sSecondaryFolder = "";

            try
            {
                DeleteOldLicenses();

                // The lists are rebuilt from scratch. If a refresh throws, its list stays empty
                // and FilesStillExist has nothing to check for that folder.
                m_sPrimaryFileNames.Clear();
                m_sSecondaryFileNames.Clear();

                try
                {
                    sPrimaryFolder = AmpLM.GetServerPath();
                    if (string.IsNullOrEmpty(sPrimaryFolder))
                    {
                        axLogging.LogWarningMessage("Primary server location is not configured so concurrent licenses cannot be created.");
                        // Returning here also skips the secondary folder, so no secondary files
                        // are built while the primary folder is unset.
                        return;
                    }

                    Refresh(sPrimaryFolder, ref m_sPrimaryFileNames);
                    SettingsServer.Default["LastPrimaryFolder"] = sPrimaryFolder;
                    SettingsServer.Default.Save();
                }
                catch (Exception ex)
                {
                    axLogging.LogErrorMessage("Unable to refresh primary licenses for " + sPrimaryFolder + ". " + ex.Message);
                }

                try
                {
                    sSecondaryFolder = AmpLM.GetServerPath2();
                    if (string.IsNullOrEmpty(sSecondaryFolder)) { return; /* OK if there isn't any secondary server folder */ }

                    Refresh(sSecondaryFolder, ref m_sSecondaryFileNames);
                    SettingsServer.Default["LastSecondaryFolder"] = sSecondaryFolder;
                    SettingsServer.Default.Save();
                }
                catch (Exception ex)
                {
                    axLogging.LogErrorMessage("Unable to refresh secondary licenses for " + sSecondaryFolder + ". " + ex.Message);
                }
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
            }
        } // RefreshAll


        private static readonly object timerLock = new object();

        /// <summary>
        /// This method is the key to keeping the concurrent users updated.
        /// Every 5 seconds we check if a refresh is needed: first run, a changed folder, a modified license manager license,
        /// the scheduled refresh times, or missing license files.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void RefreshTimer_Elapsed(object sender, EventArgs e)
        {
            // Timer ticks run on pool threads and can overlap when a refresh takes longer than 5
            // seconds. The lock makes later ticks wait, so only one check or refresh runs at a
            // time.
            lock (timerLock)
            {
                try
                {
                    // Called on every tick, before any other license call in the tick.
                    AmpLM.LicServer_Reset(); // Process bindings are not valid after reboot

                    #region Is a license server?
                    if (AmpLM.LicServer_IsLicenseServer() != 1)
                    {
                        return; // Not a license server
                    }
                    #endregion
                    #region Need to refresh?
                    bool bRefreshAll = false;
                    if (!m_dtLastRefresh.HasValue)
                    {
                        bRefreshAll = true;
                    }

                    if (!bRefreshAll)
                    {
                        if (PrimaryFolderChanged() || SecondaryFolderChanged())
                        {
                            bRefreshAll = true;
                            axLogging.LogInformationMessage("Refreshing concurrent licenses because a folder changed.");
                        }
                    }

                    // Refresh if somebody else or the control panel made changes to the License Manager's license...
                    if (!bRefreshAll)
                    {
                        int nTime = 0;
                        int nDate = 0;
                        if (AmpLM.LMGetLicMgrLastModified(out nDate, out nTime) == 1)
                        {
                            // Only skip if the LicMgr time was *prior* to the server load time or this service loop processing
                            DateTime dtLicMgrLastModified = DateTimeEx.Set(new DateTime(), nDate, nTime);
                            // At this point m_dtLastRefresh always has a value, because a null
                            // value already set bRefreshAll. Only LicMgr changes made at or after
                            // the last refresh count.
                            if (dtLicMgrLastModified >= m_dtLastRefresh)
                            {
                                // Prevent spurious refreshes looping back around
                                if (dtLicMgrLastModified > m_dtLicMgrLastModified || !m_dtLicMgrLastModified.HasValue)
                                {
                                    m_dtLicMgrLastModified = dtLicMgrLastModified;
                                    bRefreshAll = true;
                                }
                            }
                        }
                        else
                        {
                            axLogging.LogWarningMessage(String.Format("Unable to get the last modified date for LicMgr. Licenses with not be automatically updated. If the registry is temporary unvailable, the licenses will be updated once the registry becomes available again. {0}", AmpLM.GetErrorText()));
                        }
                    }

                    // Refresh twice a day so stale users are cleaned and propagated to all clients.
                    if (!bRefreshAll && IsTimeToRefresh(new DateTime(2000, 1, 1, 1, 0, 0), ref m_dtLastRefresh, 60 /* seconds */)) { bRefreshAll = true; }
                    if (!bRefreshAll && IsTimeToRefresh(new DateTime(2000, 1, 1, 13, 0, 0), ref m_dtLastRefresh, 60 /* seconds */)) { bRefreshAll = true; }

                    // Check if the file was deleted and if so recreate
                    if (!bRefreshAll) { bRefreshAll = !FilesStillExist(ref m_sPrimaryFileNames, SettingsServer.Default.LastPrimaryFolder); }
                    if (!bRefreshAll) { bRefreshAll = !FilesStillExist(ref m_sSecondaryFileNames, SettingsServer.Default.LastSecondaryFolder); }

                    if (bRefreshAll)
                    {
                        RefreshAll(); // Refresh the concurrent licenses for all primary and secondary servers
                    }
                    #endregion
                }
                catch (Exception ex)
                {
                    axLogging.LogErrorMessage(ex);
                }
            }
        } // RefreshTimer_Elapsed


        public bool IsTimeToRefresh(DateTime _dtRefreshTime, ref DateTime? _dtLastRefresh, int _nRangeInSeconds)
        {
            return DateTimeEx.IsTimeToRun(_dtRefreshTime, ref _dtLastRefresh, _nRangeInSeconds);
        } // IsTimeToRefresh


        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        } // Dispose

        /// <summary>
        /// Must match the name the installer registers and the name OnCommitted starts.
        /// </summary>
        private void InitializeComponent()
        {
            this.ServiceName = "AMP License Server";
        } // InitializeComponent

    } // AMPLSService


} // AMP.LicenseServer.Service
