/*
 * Moves, copies, deletes and reads files with retries and waits. When a step finally fails, the
 * error is logged through axLogging and then thrown. Most transfers call PauseUntilFileComplete
 * before and after copying, waiting until the file can be opened with no sharing. Only after both
 * waits succeed is the source deleted. The smaller helpers try one operation a fixed number of
 * times with a short sleep between attempts and rethrow the last error.
 */
using System;
using System.IO;
using System.Threading;

namespace MelsaRia.Tools
{
    public static class axFile
    {
        /// <summary>
        /// Move File from one place to another using a temp folder
        /// </summary>
        /// <param name="strFileName">Filename to move</param>
        /// <param name="strTargetDir">Directory to move strFileName to</param>
        /// <param name="bOverwrite">If true, destination file is overwritten</param>
        /// <returns>New location of file</returns>
        public static string MoveFileUsingTemp(string strFileName, string strTargetDir, bool bOverwrite = false)
        {
            // Example: moving C:\in\a.txt into D:\out first renames it in place to C:\in\a.txt.tmp
            // and copies that to D:\out\a.txt.tmp. The copy is then renamed to D:\out\a.txt and
            // C:\in\a.txt.tmp is deleted. The final name therefore appears in the target only once
            // its contents are complete.
            string strFile = Path.GetFileName(strFileName);
            string strNewFile = strFile + ".tmp";
            string strWorkFile = strFileName + ".tmp";
            string strNewFileWithPath = Path.Combine(strTargetDir, strNewFile);
            string strTargetFile = Path.Combine(strTargetDir, strFile);

            // File.Delete does not throw for a missing file, so these calls simply clear any
            // leftover work file and existing target. Without bOverwrite, the final File.Move
            // throws if the target already exists.
            if (bOverwrite)
            {
                File.Delete(strWorkFile);
                File.Delete(strTargetFile);
            }

            File.Move(strFileName, strWorkFile);
            // When the target directory is the source directory, ignoring case, the work file is
            // already the target temp file. The copy is then skipped, and the later delete finds
            // nothing to remove.
            if (strWorkFile.ToUpper() != strNewFileWithPath.ToUpper())
            {
                File.Copy(strWorkFile, strNewFileWithPath, true);
            }
            File.Move(strNewFileWithPath, strTargetFile);
            File.Delete(strWorkFile);
            return strTargetFile;
        }

        /// <summary>
        /// Copy a file to target folder
        /// </summary>
        /// <param name="strFileName">Filename to copy</param>
        /// <param name="strTargetDir">Directory to copy strFileName to</param>
        public static string CopyFile(string strFileName, string strTargetDir)
        {
            string strTargetFileName = "";
            try
            {
                strTargetFileName = Path.Combine(strTargetDir, Path.GetFileName(strFileName));
                // An existing file of the same name in the target is overwritten. Failures are
                // logged and rethrown unchanged.
                File.Copy(strFileName, strTargetFileName, true);
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
                throw;
            }
            return strTargetFileName;
        }

        public static string CopyFileAndRename(string strFileName, string strNewFileName, int ms = 1000)
        {
            try
            {
                File.Copy(strFileName, strNewFileName, true);

                // Each round checks the copy up to 180 times, ms apart, and five extra
                // confirmation rounds follow 10 ms apart. The method returns only after the copy
                // can be opened exclusively.
                PauseUntilFileComplete(strNewFileName, ms, 180, true, 10, 5);
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
                throw;
            }
            return strNewFileName;
        }

        /// <summary>
        /// The default tries allow waiting up to 72000 × 1000 ms, twenty hours, per round for the
        /// file to become free.
        /// </summary>
        public static string MoveFile(string strFileName, string strTargetDir, int nSleepMs = 1000, int tries = 72000, int nConfirmSleepMs = 0, int nConfirmTries = 0)
        {
            string strTargetFileName = "";
            // stage names the running step so the wrapped exception says where the move stopped;
            // the original exception is kept as InnerException.
            string stage = "Before Copy";
            try
            {
                strTargetFileName = Path.Combine(strTargetDir, Path.GetFileName(strFileName));

                if (!File.Exists(strFileName))
                {
                    throw new Exception(string.Format("Unable to move {0} to {1}. {0} does not exist.", strFileName, strTargetFileName));
                }

                // Waiting on the source first avoids copying a file that is still held open.
                // Waiting on the copy before deleting keeps the source until the new file is free.
                PauseUntilFileComplete(strFileName, nSleepMs, tries, true, nConfirmSleepMs, nConfirmTries);

                stage = "Copy";
                File.Copy(strFileName, strTargetFileName, true);

                stage = "After Copy and Before Delete";
                PauseUntilFileComplete(strTargetFileName, nSleepMs, tries, true, nConfirmSleepMs, nConfirmTries);

                stage = "Delete";
                File.Delete(strFileName);
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
                throw new Exception(string.Format("Error moving file in the {0} step", stage), ex);
            }

            return strTargetFileName;
        }

        /// <summary>
        /// Check to see if file is accessible
        /// </summary>
        /// <param name="strFileName">file to test</param>
        /// <returns>True if file is accessible</returns>
        public static bool IsAccessible(string strFileName, out string msg)
        {
            msg = "";
            bool bAccessible = true;
            try
            {
                // This makes one open attempt with no sleep per round, and the default five
                // confirmations add rounds 10 ms apart. Only the last of the six attempts decides
                // the result. Any exception turns into false, with its message in msg.
                PauseUntilFileComplete(strFileName, 0, 1, true);
            }
            catch (Exception ex)
            {
                bAccessible = false;
                msg = ex.Message;
            }

            return bAccessible;
        }

        /// <summary>
        /// Moves a file to new name
        /// </summary>
        /// <param name="strFileName">Filename to move</param>
        /// <param name="strNewFileName">New File</param>
        /// <returns>New File Name</returns>
        public static string MoveFileAndRename(string strFileName, string strNewFileName, int sleepMs = 200, int readyTries = 10)
        {
            try
            {
                if (!File.Exists(strFileName))
                {
                    throw new Exception(string.Format("Unable to move {0} to {1}. {0} does not exist.", strFileName, strNewFileName));
                }

                // Works like MoveFile but with short defaults: 10 tries 200 ms apart per round,
                // six rounds. The source is removed through DeleteFile's own retries.
                PauseUntilFileComplete(strFileName, sleepMs, readyTries, true, 10, 5);

                File.Copy(strFileName, strNewFileName, true);

                PauseUntilFileComplete(strNewFileName, sleepMs, readyTries, true, 10, 5);

                DeleteFile(strFileName);
            }
            catch (Exception ex)
            {
                axLogging.LogErrorMessage(ex);
                throw;
            }
            return strNewFileName;
        }

        public static void DeleteFile(string strFileName)
        {
            // Makes three attempts 100 ms apart, and only the third failure is logged and
            // rethrown. A missing file counts as success because File.Delete does not throw for
            // it.
            for (int r = 0; r < 3; r++)
            {
                try
                {
                    File.Delete(strFileName);
                    break;
                }
                catch (Exception ex)
                {
                    if (r >= (3 - 1))
                    {
                        axLogging.LogErrorMessage(ex);
                        throw;
                    }
                    // lets wait 100 millisecond before trying again
                    Thread.Sleep(100);
                }
            }
        }

        /// <summary>
        /// Makes up to ten attempts to open, 100 ms apart. The caller owns the returned reader and
        /// must dispose it.
        /// </summary>
        public static StreamReader GetStreamReader(string strFileName)
        {
            StreamReader sr = null;
            const int MAX_TRIES = 10;
            for (int r = 0; r < MAX_TRIES; r++)
            {
                try
                {
                    sr = new StreamReader(strFileName);
                    break;
                }
                catch (Exception ex)
                {
                    if (r >= (MAX_TRIES - 1))
                    {
                        axLogging.LogErrorMessage(ex);
                        throw;
                    }
                    // lets wait 100 millisecond before trying again
                    Thread.Sleep(100);
                }
            }
            return sr;
        }

        /// <summary>
        /// Pauses the current thread until the file is completetly wrttten to disk
        /// </summary>
        /// <param name="strFileName">File to check</param>
        /// <param name="nSleepMs">How Long to Sleep while waiting. default == 1000ms</param>
        /// <param name="tries">How many times to try. default == 180</param>
        /// <param name="bThrow">Throw an error. default == true</param>
        /// <returns>True if operation succeeded.</returns>
        public static bool PauseUntilFileComplete(string strFileName, int nSleepMs = 1000, int tries = 180, bool bThrow = true, int nConfirmSleepMs = 10, int nConfirmTries = 5)
        {
            string techyInfo;
            return PauseUntilFileComplete(strFileName, nSleepMs, tries, bThrow, nConfirmSleepMs, nConfirmTries, out techyInfo);
        }
        /// <summary>
        /// Pauses the current thread until the file is completetly wrttten to disk
        /// </summary>
        /// <param name="strFileName">File to check</param>
        /// <param name="nSleepMs">How Long to Sleep while waiting</param>
        /// <param name="tries">How many times to try</param>
        /// <param name="bThrow">Throw an error</param>
        /// <returns>True if operation succeeded.</returns>
        public static bool PauseUntilFileComplete(string strFileName, int nSleepMs, int tries, bool bThrow, int nConfirmSleepMs, int nConfirmTries, out string techyInfo)
        {
            bool bRet = true;
            string error = "";
            techyInfo = "";

            double minOpenMs = 99999999999;
            double maxOpenMs = 0;
            long tryCount = 0;

            Benchmark b = new Benchmark();

            {
                try
                {
                    bool bExists = true;
                    // The outer loop runs nConfirmTries + 1 rounds. With the defaults of 180 tries
                    // at 1000 ms and 5 confirmations, a file that stays locked costs about 6 × 180
                    // s, roughly 18 minutes, before failing.
                    for (int c = 0; c <= nConfirmTries; c++)
                    {
                        Stream fs = null;
                        for (int r = 0; r < tries; r++)
                        {
                            Benchmark b1 = new Benchmark();
                            tryCount++;
                            try
                            {
                                // FileShare.None makes the open fail while any other handle is
                                // open, which is how "complete" is judged. File.Open returns a
                                // stream or throws, so reaching this break means success.
                                if ((fs = File.Open(strFileName, FileMode.Open, FileAccess.Read, FileShare.None)) != null)
                                {
                                    b1.Stop();
                                    break;
                                }

                                b1.Stop();

                                // check if the file exists every once in a while in case it doesn't and we're stuck here waiting...
                                if ((r > 0) && ((r % 100) == 0) && (!File.Exists(strFileName)))
                                {
                                    bExists = false;
                                    break;
                                }

                                Thread.Sleep(nSleepMs);
                            }
                            catch (IOException ex)
                            {
                                // FileNotFoundException derives from IOException, so a missing
                                // file is retried here as well until the every-hundredth-try
                                // existence check. Other exception types leave all the loops and
                                // end in the outer catch as a failure.
                                error = ex.Message;

                                // check if the file exists every once in a while in case it doesn't and we're stuck here waiting...
                                if ((r > 0) && ((r % 100) == 0) && (!File.Exists(strFileName)))
                                {
                                    bExists = false;
                                    break;
                                }

                                Thread.Sleep(nSleepMs);
                            }
                            finally
                            {
                                // Reading DurationMilliseconds also stops b1, so attempts that
                                // threw are timed too. Min and max record the spread of single
                                // open attempts for techyInfo.
                                minOpenMs = (b1.DurationMilliseconds < minOpenMs) ? b1.DurationMilliseconds : minOpenMs;
                                maxOpenMs = (b1.DurationMilliseconds > maxOpenMs) ? b1.DurationMilliseconds : maxOpenMs;
                            }
                        }
                        // Each round sets bRet in turn, so only the last round decides the result.
                        // The stream is closed at once because the call only tests access.
                        if (fs == null)
                        {
                            bRet = false;
                        }
                        else
                        {
                            bRet = true;
                            fs.Close();
                        }
                        // A file found missing ends all remaining confirmation rounds; that
                        // round's fs is null, so the result is false.
                        if (!bExists)
                        {
                            break;
                        }
                        if (c < nConfirmTries)
                        {
                            Thread.Sleep(nConfirmSleepMs);
                        }
                    }
                }
                catch (Exception ex)
                {
                    bRet = false;
                    error = ex.Message;
                }
                finally
                {
                    try
                    {
                        // Summarizes total time, open timings, attempt count and inputs for the
                        // caller. Formatting errors are caught so they cannot replace the real
                        // result.
                        techyInfo = string.Format("ParseUntilComplete ReadAccessTotal:{0} MinOpenMs:{1:0} MaxOpenMs:{2:0} OpenTries:{3} (Inputs: nSleepMs:{4} tries:{5} bThrow:{6} nConfirmSleepMs:{7} nConfirmTries:{8}", b.DurationNoSpace, minOpenMs, maxOpenMs, tryCount, nSleepMs, tries, bThrow, nConfirmSleepMs, nConfirmTries);
                    }
                    catch (Exception ex)
                    {
                        techyInfo = "Error formatting techy info: " + ex.Message;
                    }
                }
            }

            // The thrown message carries the last caught exception text, or is empty of detail if
            // none was caught.
            if (bThrow && !bRet)
            {
                throw new Exception("Error waiting for file " + error);
            }

            return bRet;
        }

        /// <summary>
        /// Makes up to five writes 100 ms apart. The break runs only after a write succeeds, and
        /// the fifth failure is rethrown.
        /// </summary>
        public static void WriteAllTextWithRetry(string filename, string data)
        {
            const int MAX = 5;
            for (int i = 0; i < MAX; i++)
            {
                try
                {
                    File.WriteAllText(filename, data);
                }
                catch
                {
                    if (i >= (MAX - 1))
                    {
                        throw;
                    }
                    Thread.Sleep(100);
                    continue;
                }
                break;
            }
        }
        /// <summary>
        /// Uses the same retry pattern as WriteAllTextWithRetry and returns the text from the first
        /// successful read.
        /// </summary>
        public static string ReadAllTextWithRetry(string filename)
        {
            const int MAX = 5;
            string ret = "";
            for (int i = 0; i < MAX; i++)
            {
                try
                {
                    ret = File.ReadAllText(filename);
                }
                catch
                {
                    if (i >= (MAX - 1))
                    {
                        throw;
                    }
                    Thread.Sleep(100);
                    continue;
                }
                break;
            }
            return ret;
        }
    }
}
