/*
 * Loads a file of return-exception rows and applies them to the database. LoadExceptionList must
 * run first: it creates the logger when none was supplied, fills ExceptionList, and fails on the
 * first bad row or on an empty result. UpdateDatabase then runs each row's UPDATE inside one
 * transaction and commits only when every statement succeeds.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Data.SqlClient;
using MelsaRia.X9SQL.Utils;
using MelsaRia.Tools;
using MelsaRia.Tools.Sql;

namespace MelsaRia.X9SQL.Update
{
    public class ReturnExceptions
    {
        public List<ReturnException> ExceptionList { get; set; }
        public String DBConnection { get; set; }
        public DBLogger Log { get; set; }

        /// <summary>
        /// An existing list is cleared and reused, so after a failed load it still holds the rows
        /// read before the failure.
        /// </summary>
        public void LoadExceptionList(String strFile)
        {
            StreamReader sr = null;

            try
            {
                var benchmark = new Benchmark();
                if (!File.Exists(strFile))
                    throw new Exception(String.Format("Exception file does not exist. {0}", strFile));
                // The logger is created only after the file check, so when no logger was supplied
                // a missing file is thrown while Log is still null; the outer catch tests for
                // that.
                if (Log == null)
                    Log = new DBLogger(DBConnection, "Exception List " + Path.GetFileName(strFile));

                if (ExceptionList == null)
                    ExceptionList = new List<ReturnException>();
                else
                    ExceptionList.Clear();

                sr = File.OpenText(strFile);
                int nLine = 0;
                while (!sr.EndOfStream)
                {
                    String str = "";
                    try
                    {
                        str = sr.ReadLine().Trim();
                        // The counter rises before comment and blank lines are skipped, so the row
                        // number in an error is the physical line in the file, counting from 1.
                        nLine++;
                        ReturnException re = new ReturnException();
                        if (re.IsComment(str))
                            continue;
                        if (String.IsNullOrEmpty(str))
                            continue;
                        re.ParseCSV(str);
                        re.Validate();
                        ExceptionList.Add(re);

                    }
                    catch (Exception e)
                    {
                        // The raw failing line is attached to the logger, and the error is
                        // rethrown with its row number; the outer catch then logs it.
                        Log.TechyInfo = str;
                        throw new Exception(String.Format("Error in row {0}. {1}", nLine, e.Message));
                    }
                }
                if (ExceptionList.Count == 0)
                    throw new Exception("Exception list is empty");
                
                Log.Benchmark = benchmark.Duration;
                Log.LogInformationMessage("Loaded exception file with no errors");
            }
            catch (Exception x)
            {
                if (Log != null)
                    Log.LogErrorMessage(x);
                throw;
            }
            finally
            {
                if (sr != null)
                {
                    sr.Close();
                    sr.Dispose();
                }
            }
        }

        /// <summary>
        /// Needs a loaded list and a non-null Log, both of which LoadExceptionList sets.
        /// </summary>
        public void UpdateDatabase()
        {
            if ((ExceptionList == null) || (ExceptionList.Count == 0))
                throw new Exception("Exception list not loaded");

            SqlConnection sqlConnection = null;
            SqlTransaction sqlTransaction = null;

            try
            {
                Log.LogInformationMessage("Updating exception items...");
                var benchmark = new Benchmark();
                DBHelper.BeginTransaction(out sqlConnection, out sqlTransaction, DBConnection, "ExceptionList");
                var ctx = X9Update.GetContext(sqlConnection, sqlTransaction, DBConnection);
                bool bFirstTime = true;
                int nNumItemsUpdated = 0;
                int nNumRecsUpdated = 0;
                foreach (var re in ExceptionList)
                {
                    // Only the first row's statement is traced, as a sample of the SQL being run.
                    if (bFirstTime)
                    {
                        DBHelper.TraceSQL(DBConnection, "ExceptionUpdate", re.GetUpdateSQL());
                        bFirstTime = false;
                    }
                    // nNumItemsUpdated counts exceptions that matched at least one row, while
                    // nNumRecsUpdated adds up all rows touched; an exception matching 3 items adds
                    // 1 to the first and 3 to the second.
                    var nNumUpdated = ctx.ExecuteCommand(re.GetUpdateSQL());
                    if (nNumUpdated != 0)
                        nNumItemsUpdated++;
                    nNumRecsUpdated += nNumUpdated;
                }
                DBHelper.EndTransaction(sqlConnection, sqlTransaction, true);
                Log.Benchmark = benchmark.Duration;
                Log.LogInformationMessage(String.Format("Processed {0} of {1} return exceptions.", nNumItemsUpdated, ExceptionList.Count));
            }
            catch (Exception ex)
            {
                Log.LogErrorMessage(ex);
                try
                {
                    DBHelper.EndTransaction(sqlConnection, sqlTransaction, false);
                }
                catch (Exception ey)
                {
                    Log.LogErrorMessage(ey);
                }
                throw;
            }
        }
    }
}
