using System;
using System.Data.SqlClient;
using System.Linq;
using System.Windows.Forms;
using System.IO;

namespace MelsaRia.Tools
{
    /// <summary>
    /// Used to expand the built in .NET File class to make it simpler to use and more reliable
    /// by adding retry logic.
    /// Also contains a Temp directory where all data is written before it is moved to the network
    /// and target directories.
    /// This way if the service rolls down in the middle of writing a file, it will start up again
    /// where it left off deleting all temp files and starting from scratch.
    /// </summary>
    public static class axFile
    {
        /// <summary>
        /// Moves a file to a target directory using a temp extension so other windos servuces don't pick up
        /// the file before it's done copying.
        /// </summary>
        /// <param name="strFileName">Source Local File</param>
        /// <param name="strTargetDir">Target Network Directory</param>
        /// <param name="bOverwrite">Overwrites any existing file if the stars are aligned :)</param>
        /// <returns>Full filename that was moved to</returns>
        public static string MoveFileUsingTemp(string strFileName, string strTargetDir, bool bOverwrite = false)
        {
            // Three stages: rename the source to name.tmp in place, copy it to the target as
            // name.tmp, then rename it there to the real name. The real name therefore only
            // appears in the target once the copy is complete.
            string strShortFilename = System.IO.Path.GetFileName(strFileName);

            string strTempFileToTarget = strShortFilename + ".tmp";
            string strTempFileInLocalTar = strFileName + ".tmp";
            string strFullTempFileToTarget = System.IO.Path.Combine(strTargetDir, strTempFileToTarget);
            string strFullFileToTarget = System.IO.Path.Combine(strTargetDir, strShortFilename);

            // Without bOverwrite, an existing target file makes the final move throw. By then the
            // source has already been renamed to .tmp.
            if (bOverwrite)
            {
                File.Delete(strTempFileInLocalTar);
                // File.Delete does not throw when the file is absent, so these calls are safe when
                // nothing is left over.
                File.Delete(strFullFileToTarget);
            }
            
            // Move to temp location
            File.Move(strFileName, strTempFileInLocalTar);

            // Copy to temp target
            if (strTempFileInLocalTar.ToUpper() != strFullTempFileToTarget.ToUpper())
            {
                // Skipped when the source already lives in the target directory, compared
                // case-insensitively. The later move then renames the local .tmp directly.
                // Overwrite is true so a leftover .tmp in the target is replaced.
                File.Copy(strTempFileInLocalTar, strFullTempFileToTarget, true);
            }

            // Move to real target with real name
            File.Move(strFullTempFileToTarget, strFullFileToTarget);

            // Delete from temp location
            File.Delete(strTempFileInLocalTar);

            // On success the source exists under neither its original name nor its .tmp name.
            return strFullFileToTarget;
        }

        /// <summary>
        /// Copies a file to a new directory
        /// </summary>
        /// <param name="strFileName">Source File Name</param>
        /// <param name="strTargetDir">Target Directory</param>
        /// <returns>Full file name of the target</returns>
        public static string CopyFile(string strFileName, string strTargetDir)
        {            
            string strTargetFileName = "";
            try
            {
                strTargetFileName = System.IO.Path.Combine(strTargetDir, System.IO.Path.GetFileName(strFileName));
                // Overwrites any existing target file.
                System.IO.File.Copy(strFileName, strTargetFileName, true);
            }
            catch (Exception ex)
            {
                // Logged here and rethrown with the original stack, so callers should not log it
                // again.
                axLogging.LogErrorMessage(ex);
                throw;
            }

            return strTargetFileName;
        }

        /// <summary>
        /// Copies a file to a new directory and a new name
        /// </summary>
        /// <param name="strFileName">Source File Name</param>
        /// <param name="strNewFileName">New file path</param>
        /// <returns>Full file name of the target</returns>
        public static string CopyFileAndRename(string strFileName, string strNewFileName, int ms = 1000)
        {
            try
            {
                File.Copy(strFileName, strNewFileName, true);
                // ms is the wait between attempts while the default is 36000 tries, so with ms =
                // 1000 this can block for up to 36000 s (10 hours).
                PauseUntilFileComplete(strNewFileName, ms);
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
                throw;
            }

            return strNewFileName;
        }


        /// <summary>
        /// Moves a file from one directory to another
        /// </summary>
        /// <param name="strFileName">Source File Name</param>
        /// <param name="strTargetDir">Target Directory</param>
        /// <returns>Target Directory + File Name</returns>
        public static string MoveFile(string strFileName, string strTargetDir)
        {
            string strTargetFileName="";
            // Records which stage failed so the wrapped exception says so.
            string strStep = "Before Copy";
            try
            {
                strTargetFileName = System.IO.Path.Combine(strTargetDir, System.IO.Path.GetFileName(strFileName));

                if (!System.IO.File.Exists(strFileName))
                {
                    // Bad! Nothing to move from!
                    throw new Exception(String.Format("Unable to move {0} to {1}. {0} does not exist.", strFileName, strTargetFileName));
                }

                // Default timing is 1000 ms × 36000 tries, so this can wait up to 10 hours for the
                // writer to finish.
                PauseUntilFileComplete(strFileName);

                strStep = "Copy";
                System.IO.File.Copy(strFileName, strTargetFileName, true);

                // Ping backup location until readable
                strStep = "After Copy and Before Delete";
                // The copy must open exclusively before the source is deleted, so the source is
                // only removed once a readable copy exists.
                PauseUntilFileComplete(strTargetFileName);

                strStep = "Delete";
                System.IO.File.Delete(strFileName);
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);  // Log it, but also throw it up.
                // The original error is in InnerException. The message only names the step.
                throw new Exception(String.Format("Error moving file in the {0} step", strStep), ex);
            }

            return strTargetFileName;
        }

        /// <summary>
        /// Tries to open for reading  and determines if it is done with exclusive read access.
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="msg"></param>
        /// <returns></returns>
        public static bool IsAccessible(string strFileName, out string msg)
        {
            msg = "";
            bool bDone = true;
            try
            {
                // A single attempt with no sleep. Any failure, including ones that are not
                // IOException, yields false plus its message.
                axFile.PauseUntilFileComplete(strFileName, 0, 1);
            }
            catch (Exception ex)
            {
                bDone = false;
                msg = ex.Message;
                
            }
            return bDone;
        }


        /// <summary>
        /// Moves a file from one directory to another - renaming while doing so.
        /// </summary>
        /// <param name="strFileName">Source File Name</param>
        /// <param name="strNewFileName">Target Directory</param>
        /// <returns>Target Directory + File Name</returns>
        public static string MoveFileAndRename(string strFileName, string strNewFileName, int sleepMs=200, int readyTries=10)
        {
            try
            {
                // Error check that the old file is really gone
                if (!File.Exists(strFileName))
                {
                    // Bad! Nothing to move from!
                    throw new Exception(string.Format("Unable to move {0} to {1}. {0} does not exist.", strFileName, strNewFileName));
                }

                // Ping source until readable
                PauseUntilFileComplete(strFileName, sleepMs, readyTries);
                // Waits default to 200 ms × 10 tries, about 2 s on each side of this copy, which
                // overwrites any existing target.
                File.Copy(strFileName, strNewFileName, true);

                // Ping backup location until readable
                PauseUntilFileComplete(strNewFileName, sleepMs, readyTries);

                // Deletion retries briefly, since the source may still be briefly locked after the
                // copy.
                DeleteFile(strFileName);
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
                throw;
            }

            return strNewFileName;
        }

        /// <summary>
        /// Deletes a file after trying up to 3 times
        /// </summary>
        /// <param name="strFileName"></param>
        public static void DeleteFile(string strFileName)
        {
            int nTryCount;
            // Three attempts with 100 ms between them, about 200 ms of waiting before the last
            // error is logged and rethrown.
            for (nTryCount = 0; nTryCount < 3; nTryCount++)
            {
                try
                {
                    System.IO.File.Delete(strFileName);
                    break;
                }
                catch (Exception ex)
                {
                    // nTryCount 2 is the final attempt.
                    if (nTryCount >= 2)
                    {
                        axLogging.LogErrorMessage(ex);
                        throw;
                    }


                    System.Threading.Thread.Sleep(100);
                    continue;
                }
            }
        }

        public static System.IO.StreamReader GetStreamReader(string strFileName)
        {
            System.IO.StreamReader sr = null;
            int nTryCount=0;
            // Ten attempts with 100 ms between them, about 900 ms of waiting. The caller owns the
            // returned reader and must dispose it.
            for (nTryCount = 0; nTryCount < 10; nTryCount++)
            {
                try
                {                    
                    sr = new System.IO.StreamReader(strFileName);
                    break;
                }
                catch (Exception ex)
                {
                    if (nTryCount >= 9)
                    {
                        axLogging.LogErrorMessage(ex);
                        throw;
                    }

                    System.Threading.Thread.Sleep(100);
                    continue;
                }
            }

            // Never null here, because the last failed attempt throws instead of leaving the loop.
            return sr;
        }


        /// <summary>
        /// Used by the File Watcher to wait for an ftp or some other operation to complete a download
        /// of a file before moving it.
        /// </summary>
        /// <param name="strFileName"></param>
        /// <param name="nSleepMs"></param>
        /// <param name="tries"></param>
        public static bool PauseUntilFileComplete(string strFileName, int nSleepMs = 1000, int tries = 36000, bool bThrow = true)
        {
            bool bComplete = true;
            System.IO.Stream source = null;
            string strMsg = "";
            // FileShare.None makes the open succeed only when no other process has the file open.
            // That is how a finished download is detected.
            for (var i = 0; i < tries; i++)
            {
                try
                {
                    // attempt to open stream
                    System.IO.FileStream file = System.IO.File.Open(strFileName, System.IO.FileMode.Open, System.IO.FileAccess.Read, System.IO.FileShare.None);
                    source = file;

                    // return opened stream
                    if (source != null) break;

                    System.Threading.Thread.Sleep(nSleepMs);
                }
                catch (IOException ex)
                {
                    // Only IOException is retried. Other errors, such as access denied, propagate
                    // at once.
                    strMsg = ex.Message;
                    System.Threading.Thread.Sleep(nSleepMs);
                }
            }

            // With tries of 0 nothing is attempted, so this reports incomplete, and throws with an
            // empty message when bThrow is set.
            if (source == null)
            {
                bComplete = false;
            }
            else
            {
                // The handle is closed immediately. The result only describes the moment of the
                // check.
                source.Close();
            }

            if (bThrow && !bComplete)
            {
                // Carries only the last IOException message, as a plain Exception.
                throw new Exception(strMsg);
            }

            return bComplete;
        }


        public static void WriteAllTextWithRetry(string filename, string data)
        {
            // Five attempts with 100 ms between them. The last error is rethrown without logging.
            for (int nTryCount = 0; nTryCount < 5; nTryCount++)
            {
                try
                {
                    File.WriteAllText(filename, data);
                    break;
                }
                catch
                {
                    if (nTryCount >= 4)
                    {
                        throw;
                    }

                    System.Threading.Thread.Sleep(100);
                    continue;
                }
            }
        }


        public static string ReadAllTextWithRetry(string filename)
        {
            var strData = "";
            // Five attempts with 100 ms between them. The empty initial value is never returned,
            // because the final failure throws.
            for (int nTryCount = 0; nTryCount < 5; nTryCount++)
            {
                try
                {
                    strData=File.ReadAllText(filename);
                    break;
                }
                catch
                {
                    if (nTryCount >= 4)
                    {
                        throw;
                    }

                    System.Threading.Thread.Sleep(100);
                    continue;
                }
            }

            return strData;
        }
    }
}
