using System;
using System.IO;
using System.Collections.Generic;
using System.Reflection;
using System.ComponentModel;
using System.Text;

using MelsaRia.Licensing;
using MelsaRia.X9Lib;
using MelsaRia.Tools;




namespace AMP.LicenseServer.Refresh
{
    /// <summary>
    /// Shared by the service and the control panel. Product codes 100 through 119 are handled by
    /// both the create and the delete loops, so any file created here can also be removed by
    /// DeleteRoamingUserLicenses.
    /// </summary>
    public static class Refresher
    {
        #region Refresh concurrent users, shared code with the license server service and control panel

        /// <summary>
        /// Verify that this machine is a license server.
        /// </summary>
        /// <param name="nUsers"></param>
        /// <returns>True if running on a license server</returns>
        private static bool IsSetup(out int nUsers)
        {
            // Any failure to query the server counts as not set up, with zero users.
            bool bIs = false;
            nUsers = 0;
            try
            {
                if (AmpLM.LicServer_IsLicenseServer() == 1)
                {
                    bIs = true;
                    nUsers = AmpLM.LicServer_GetNumUsersAllowed(); // Most reliable
                }
            }
            catch (Exception ex)
            {
                bIs = false;
                axLogging.LogErrorMessage(ex);
            }
            return bIs;
        } // IsSetup


        /// <summary>
        /// This is a big deal for the license server.  If this throws an exception then updates to the concurrent user count
        /// will not be available because the process binding becomes invalid.
        /// </summary>
        /// <param name="strServerPath">The location where the concurrent licence files are stored</param>
        /// <param name="sFileNames">Returns a list of the names that were used to create concurrent licenses</param>
        public static void RefreshRoamingUserLicenses(string strServerPath, out List<string> sFileNames)
        {
            sFileNames = new List<string>();

            int nUsers = 0;
            // The number of users is read once here and used for every product file created in
            // this pass.
            if (!IsSetup(out nUsers))
            {
                throw new Exception("Not running on a license server machine.  A license server license is required.");
            }

            // Each roamable product gets two files, a permanent one and a temporary one. Only the
            // names of files actually created are returned, so FilesStillExist tracks just those.
            for (int nAppCode = 100; nAppCode < 120; nAppCode++)
            {
                if (AmpLM.IsRoamable((LicProductCode)nAppCode))
                {
                    string filename = "";
                    if (CreateUserLicenseFile(nAppCode, false, strServerPath, nUsers, out filename))
                    {
                        sFileNames.Insert(0, filename);
                    }

                    filename = "";
                    if (CreateUserLicenseFile(nAppCode, true, strServerPath, nUsers, out filename))
                    {
                        sFileNames.Insert(0, filename);
                    }
                }
            }
        } // RefreshRoamingUserLicenses


        /// <summary>
        /// Delete a concurrent user license for the specified Controller license type.
        /// </summary>
        /// <param name="nProductCode"></param>
        /// <param name="bTemporary"></param>
        /// <param name="strServerPath"></param>
        private static void DeleteUserLicenseFile(int nProductCode, bool bTemporary, string strServerPath)
        {
            try
            {
                // Quotes are stripped so that a quoted folder setting maps to the same file name
                // CreateUserLicenseFile used.
                strServerPath = strServerPath.Replace("\"", "");
                string filename = AmpLM.GetRoamFilename(strServerPath, bTemporary, nProductCode);

                if (System.IO.File.Exists(filename))
                {
                    System.IO.File.Delete(filename);
                    axLogging.LogInformationMessage(String.Format("Deleted old concurrent license {0}", filename));
                }
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
            }
        } // DeleteUserLicenseFile


        /// <summary>
        /// Delete concurrent users licences for all Controller license types.
        /// </summary>
        /// <param name="strServerPath"></param>
        public static void DeleteRoamingUserLicenses(string strServerPath)
        {
            // A missing folder is skipped, so an old folder that is gone or unreachable causes no
            // errors.
            if (System.IO.Directory.Exists(strServerPath))
            {
                for (int nAppCode = 100; nAppCode < 120; nAppCode++)
                {
                    DeleteUserLicenseFile(nAppCode, false, strServerPath);
                    DeleteUserLicenseFile(nAppCode, true, strServerPath);
                }
            }
        } // DeleteRoamingUserLicenses

        /// <summary>
        /// This is the core code to create a concurrent user license.
        /// </summary>
        /// <param name="nProductCode"></param>
        /// <param name="bTemporary"></param>
        /// <param name="strServerPath"></param>
        /// <param name="nUsers"></param>
        /// <param name="strFilename"></param>
        /// <returns></returns>
        private static bool CreateUserLicenseFile(int nProductCode, bool bTemporary, string strServerPath, int nUsers, out string strFilename)
        {
            // Returns false on every failure, including exceptions, which are logged here and
            // never passed on to the caller. A failed build never leaves a partial file behind: it
            // is deleted here or in the finally block.
            bool bSuccess = false;
            strFilename = "";
            IntPtr hFileLicense = IntPtr.Zero;
            IntPtr hFileDestinationFile = IntPtr.Zero;
            string strAppTypeName = "";
            uint nBitsGotten = 0;
            uint nBitsGotten2 = 0;

            int nRetStat = 1;

            try
            {
                strServerPath = strServerPath.Replace("\"", "");
                strFilename = AmpLM.GetRoamFilename(strServerPath, bTemporary, nProductCode);

                #region Obtain the controller for copy the license. Don't try to "fix" this

                if (!OpenControllerLicense(nProductCode, bTemporary, ref hFileLicense))
                {
                    // With no controller license, any concurrent file left from an earlier refresh
                    // is removed so clients stop using it.
                    DeleteUserLicenseFile(nProductCode, bTemporary, strServerPath);
                    return false;
                }

                // A controller without the server feature, or one that is expired or on another
                // machine, also loses its old concurrent file.
                if (!ValidateControllerLicense(hFileLicense, out strAppTypeName))
                {
                    nRetStat = 0;
                    if (hFileLicense != IntPtr.Zero)
                    {
                        AmpLM.CloseLicenseFile(ref hFileLicense, String.Format("Controller license for product {0}", nProductCode));
                    }
                    DeleteUserLicenseFile(nProductCode, bTemporary, strServerPath);
                    return false;
                }

                // Get the bits from the controller... (Better to do this here so that there no untracked temporary licenses in memory)
                if (nRetStat == 1)
                {
                    // The controller bits are read before the controller handle is closed, because
                    // that handle is closed before the destination file is opened.
                    nRetStat = AmpLM.XferNumericDataRetry(hFileLicense, 0, 1, ref nBitsGotten, "Controller bits");
                }

                // Merge in permanent _bits if this is a temporary concurrent user license...
                if ((nRetStat == 1) && (bTemporary))
                {
                    int nRetStatPerm = 0;
                    uint nPermBits = 0;
                    uint nPermBits2 = 0;

                    IntPtr hFileLicensePerm = IntPtr.Zero;
                    IntPtr hFileDestFilePerm = IntPtr.Zero;

                    // Open the permanent license file...
                    LMOpenOptions opts;
                    AmpLM.InitOpenOptions(out opts);
                    opts.nProductCode = (LicProductCode)nProductCode;
                    opts.bIsTemporary = false;
                    opts.eType = LicenseType.Registry;
                    opts.bSkipUser = true;
                    opts.bLicMgr = true;  // allow for licenses that don't have a user id or computer id.
                    nRetStatPerm = AmpLM.OpenLicenseEx(opts, out hFileLicensePerm, out hFileDestFilePerm);

                    if (nRetStatPerm == 1)
                    {
                        nRetStatPerm = AmpLM.XferNumericDataRetry(hFileLicensePerm, 0, 1, ref nPermBits, "Perm bits");
                        nRetStatPerm = AmpLM.XferNumericDataRetry(hFileLicensePerm, 0, 3, ref nPermBits2, "Perm LS bits");
                    }

                    // Merge the perm bits...
                    if (nRetStatPerm == 1)
                    {
                        nBitsGotten |= nPermBits;
                        nBitsGotten2 |= nPermBits2;
                    }

                    // Close the perm license file...
                    if (hFileLicensePerm != IntPtr.Zero)
                    {
                        nRetStatPerm = AmpLM.CloseLicense(hFileLicensePerm);
                        hFileLicensePerm = IntPtr.Zero;
                    }
                }

                string sLabelController = String.Format("Controller license for product {0}", nProductCode);
                string szFLabel = String.Format("New concurrent license for product {0}", nProductCode);

                if (nRetStat == 1)
                {
                    // Copy the license from the controller to the file.
                    nRetStat = AmpLM.CopyLicenseToFileRetry(hFileLicense, strFilename, sLabelController);
                }
                else // Delete a prior version of the license file since we no longer have a valid controller license
                {
                    if (System.IO.File.Exists(strFilename)) { System.IO.File.Delete(strFilename); }
                }
                // The controller handle is closed here in every case. The finally block closes it
                // again only if the handle is still non-zero.
                AmpLM.CloseLicenseFile(ref hFileLicense, sLabelController);

                // Open the destination file...
                if (nRetStat == 1)
                {
                    nRetStat = AmpLM.OpenLicenseFileRetry(strFilename, out hFileDestinationFile, szFLabel);
                }

                // Initialize the expiration date...
                if (nRetStat == 1)
                {
                    // Local time. The file expires the day after it is built, so it stays usable
                    // only while refreshes keep rebuilding it.
                    DateTime tomorrow = System.DateTime.Now.AddDays(1);
                    nRetStat = AmpLM.SetExpirationDateRetry(hFileDestinationFile, tomorrow.Month, tomorrow.Day, tomorrow.Year, szFLabel);
                }

                /* Setup the expiration mode, initially the mode is set to none since user is not active yet, insures we clean up if the roaming
                 * user crashes so the net users lic file is updated, Not a bad idea to set it to none even that for debugging, because the
                 * roaming users service might not be installed or running */
                StringBuilder sbDate = new StringBuilder("D");
                // This runs even when an earlier step failed, and its result replaces nRetStat, so
                // the steps after it depend on this call alone.
                nRetStat = AmpLM.XferStringDataRetry(hFileDestinationFile, 1, 7, sbDate, szFLabel + " ExpMode");

                // Initialize the creation or expiration date of the directory and/or the license file, in case AMP not launched.
                if (nRetStat == 1)
                {
                    // The folder exists at this point because the service creates it before
                    // refreshing.
                    System.DateTime dtDir = System.IO.Directory.GetCreationTimeUtc(strServerPath.ToString());
                    nRetStat = AmpLM.SetDirDateTimeRetry(hFileDestinationFile, dtDir, szFLabel);
                }

                // Set the FEATURES, ie, auth. bits...
                // Add some slop so that if a user crashes concurrent users can login again and clear the stale users.
                if (nRetStat == 1)
                {
                    uint nAuthBits = 0;
                    AmpLM.zpp_bitset(ref nAuthBits, 0);
                    nRetStat = AmpLM.XferNumericDataRetry(hFileDestinationFile, 1, 4, ref nAuthBits, szFLabel + " Features");
                }

                // Get the stale user count, at this point should be zero unless had crashes or RLM crash recovery is disabled (VERY rare)
                if (nRetStat == 1)
                {
                    int cStaleUsers = 0;
                    AmpLM.GetStaleRoamingUserCount(nProductCode, bTemporary, true /* bIgnoreRecentFileChanges */, out cStaleUsers);

                    // Add on some more floaters for users to crash and not overrun the concurrent 
                    if (cStaleUsers > (nUsers * 2))
                    {
                        cStaleUsers = nUsers * 2;
                    }
                    if (cStaleUsers > 25)
                    {
                        cStaleUsers = 25; // Cap this at 25
                    }
                    // Example: 5 allowed users and 12 stale users gives a stale count capped to 10
                    // and a total of 15. With 20 users and 50 stale, the count caps to 40 and then
                    // to 25, giving 45.
                    uint cNewUsers = (uint)(nUsers + cStaleUsers);

                    // Set the CONCURRENT users count.
                    nRetStat = AmpLM.XferNumericDataRetry(hFileDestinationFile, 1, 9, ref cNewUsers, szFLabel + " Count");
                    nRetStat = AmpLM.XferNumericDataRetry(hFileDestinationFile, 1, 10, ref cNewUsers, szFLabel + " Limit");
                }

                // Merge the bits together...
                if (nRetStat == 1)
                {
                    nRetStat = AmpLM.XferNumericDataRetry(hFileDestinationFile, 1, 1, ref nBitsGotten, szFLabel + " Merged Bits");
                    nRetStat = AmpLM.XferNumericDataRetry(hFileDestinationFile, 1, 3, ref nBitsGotten2, szFLabel + " Merged Bits 2");
                }

                // Set the AMPLM version
                if (nRetStat == 1)
                {
                    StringBuilder sbVer = new StringBuilder();
                    if (AmpLM.GetVersion(sbVer) == 1)
                    {
                        nRetStat = AmpLM.XferStringDataRetry(hFileDestinationFile, 1, 10, sbVer, szFLabel + " AMPLM Version");
                    }
                }
                #endregion

                // Any nonzero status from the last step that ran means failure. The partial file
                // is deleted and the license error text is raised, then logged by the catch below.
                if (nRetStat == 1)
                {
                    axLogging.LogInformationMessage(String.Format("Concurrent license, {0}, created.", strFilename));
                    bSuccess = true;
                }
                else
                {
                    if (File.Exists(strFilename))
                    {
                        File.Delete(strFilename);
                    }
                    throw new Exception(AmpLM.GetErrorText());
                }
            }
            catch (Exception ex)
            {
                StringBuilder err = new StringBuilder();
                err.AppendFormat("Error creating concurrent license file. {3}\n\nProduct:{0}\nServer path:{1}\nFilename:{2}\nVersion:{4}", nProductCode, strServerPath, strFilename, ex.Message, System.Reflection.Assembly.GetExecutingAssembly().GetName().Version.ToString());
                // Validation failures raise messages containing "server feature", so controllers
                // without that feature are skipped quietly instead of logging on every refresh.
                if (!(ex.Message.ToLower().Contains("server feature")))  // AMP errors can be frequently logged when there are no server features
                 {
                    axLogging.LogErrorMessage(err.ToString());
                }

            }
            finally
            {
                if (hFileLicense != IntPtr.Zero)
                {
                    AmpLM.CloseLicenseFile(ref hFileLicense, String.Format("Controller license for product {0}", nProductCode));
                }

                if (hFileDestinationFile != IntPtr.Zero)
                {
                    AmpLM.CloseLicenseFile(ref hFileDestinationFile, String.Format("Concurrent license for product {0}", nProductCode));
                }

                // Cleanup errors are logged and not rethrown, so the method still returns false
                // rather than throwing.
                try
                {
                    if (!(bSuccess))
                    {
                        if (File.Exists(strFilename))
                        {
                            File.Delete(strFilename);
                        }
                    }
                }
                catch (Exception ex)
                {
                    axLogging.LogErrorMessage(String.Format("Unable to delete invalid concurrent license. {0} {1}", ex.ToString(), strFilename));
                }
            }

            return bSuccess;
        } // CreateUserLicenseFile


        /// <summary>
        /// Open the controller license for the specified product from the registry.
        /// </summary>
        /// <param name="nProductCode"></param>
        /// <param name="bTemporary"></param>
        /// <param name="hFileLicense"></param>
        /// <returns>False if no license found</returns>
        private static bool OpenControllerLicense(int nProductCode, bool bTemporary, ref IntPtr hFileLicense)
        {
            int nRetStat = 1;
            hFileLicense = IntPtr.Zero;

            if (nRetStat == 1)
            {
                int nTemporary = Convert.ToInt32(bTemporary);
                nRetStat = AmpLM.OpenLicenseInRegistryEx(nProductCode, nTemporary, out hFileLicense);
            }

            if (nRetStat != 1)
            {
                int nError = AmpLM.LMGetLastError();
                // Error 15 is treated as no license and returns false. Every other open error is
                // thrown and reaches the caller's catch.
                if (nError != 15)
                {
                    throw new Exception(String.Format("Error opening license for product, {0}. {1}", nProductCode, AmpLM.GetErrorText(nError)));
                }
            }

            return (nRetStat == 1);
        } // OpenControllerLicense


        /// <summary>
        /// Verify that the license can create concurrent licenses, has not expired, and is on the right machine.
        /// </summary>
        /// <param name="hFileLicense"></param>
        /// <param name="warning"></param>
        /// <returns>False if the license is not valid to create concurrent user licenses</returns>
        private static bool ValidateControllerLicense(IntPtr hFileLicense, out string warning)
        {
            int nRetStat = 1;
            warning = null;

            // Make sure the license file is valid...does NOT use strong binding...
            if (nRetStat == 1)
            {
                nRetStat = AmpLM.IsServerLicense(hFileLicense);
            }

            // Temporary internal license only.
            // Cover the case where the controller license is temporary and not a transfer license.
            if ((nRetStat != 1) && AmpLM.IsInternalTemporary(hFileLicense) && !AmpLM.IsTransferLicense(hFileLicense))
            {
                AmpLMAuthorization primaryAuth;
                AmpLM.AmpLMAuthorization(hFileLicense, out primaryAuth);    // Assumes that the auth struct contained in the license is already validated!
                if (primaryAuth.bIsServerLicense) { nRetStat = 1; }
            }

            if (nRetStat != 1)
            {
                warning = "License does not have the server feature.";
            }

            if (nRetStat == 1)
            {
                nRetStat = AmpLM.ValidateExpirationDate(hFileLicense);
                if (nRetStat == 1)
                {
                    nRetStat = AmpLM.ValidateMachine(hFileLicense, 1);
                }
            }

            if (nRetStat != 1)
            {
                int nError = AmpLM.LMGetLastError();
                // Last error 1 returns false without throwing. Any other error throws with its
                // text.
                if (nError != 1)
                {
                    throw new Exception(String.Format("License does not have the server feature. {0}", AmpLM.GetErrorText(nError)));
                }
            }

            return (nRetStat == 1);
        } // ValidateControllerLicense

        #endregion

    } // Refresher
} // AMP.LicenseServer.Refresh
