/*
 * Extends a LINQ to SQL DataContext so that each mapped stored procedure or function call is
 * retried while SqlCommandEx reports the database as busy. Each mapped method passes its own
 * MethodInfo, read with MethodInfo.GetCurrentMethod, and its arguments to
 * ExecuteMethodCallWithRetry. That method lets the base context use the Function and Parameter
 * attributes to run the call, then hands back the IExecuteResult. The mapped method reads its
 * return value and any output parameters from that result. NumberOfRetries, WaitBetweenRetriesMs
 * and the logger are state on the context instance and are read on every call.
 */
using System;
using System.Data.Linq;
using System.Data.Linq.Mapping;
using System.Data;
using System.Data.SqlClient;
using System.Reflection;
using System.Threading;
using MelsaRia.Tools.Sql;


namespace MelsaRia.X9SQL.Linq
{
    public class X9RetryDataContext : System.Data.Linq.DataContext
    {
        public int NumberOfRetries { get; set; }
        public int WaitBetweenRetriesMs { get; set; }
        public bool TraceSQL { get; set; }
        /// <summary>
        /// Logger whose Subject is set to the running method's name before each call, so the
        /// warnings and errors that follow carry it.
        /// </summary>
        private DBLogger DBLog { get; set; }

        public X9RetryDataContext(string connection) :
                base(connection)
        {
            DBLog = new DBLogger();
            NumberOfRetries = 10;
            WaitBetweenRetriesMs = 100;
            TraceSQL = X9Settings.TraceSQL;
        }

        /// <summary>
        /// Unlike the string constructor, this one leaves TraceSQL at its default of false.
        /// </summary>
        public X9RetryDataContext(IDbConnection connection) :
            base(connection)
        {
            DBLog = new DBLogger();
            NumberOfRetries = 10;
            WaitBetweenRetriesMs = 100;
        }


        /// <summary>
        /// Makes up to NumberOfRetries attempts. A busy-database error sleeps for
        /// WaitBetweenRetriesMs and tries again, except on the last attempt, where it is rethrown;
        /// any other error is rethrown at once. With the defaults of 10 and 100, there are up to
        /// nine sleeps, about 900 ms of waiting, before the tenth busy error is thrown. With
        /// NumberOfRetries at zero or below, no attempt is made and null is returned.
        /// </summary>
        internal IExecuteResult ExecuteMethodCallWithRetry(MethodInfo methodInfo, params object[] parameters)
        {
            DBLog.Subject = methodInfo.Name;

            IExecuteResult ret = null;

            try
            {

                for (int count = 0; count < NumberOfRetries; ++count)
                {
                    try
                    {
                        // The base call needs the exact MethodInfo of the mapped method, because
                        // its attributes name the database object and map each argument.
                        ret = base.ExecuteMethodCall(this, methodInfo, parameters);
                        break;
                    }
                    catch (Exception ex)
                    {
                        if (SqlCommandEx.DatabaseIsBusy(ex))
                        {
                            if (count >= NumberOfRetries - 1)
                                throw;

                            // The first busy failure is retried silently and warnings start from
                            // the second, so attempt numbers in the log begin at 2.
                            if (count > 0)
                                DBLog.LogWarningMessage($"Database is busy. Attempt {count + 1} failed.  Trying again in {WaitBetweenRetriesMs}ms...");
                            Thread.Sleep(WaitBetweenRetriesMs);
                        }
                        else
                            throw;
                    }
                }

            }
            catch (Exception ex)
            {
                // Every error leaving the loop, busy or not, is logged once here and rethrown to
                // the caller.
                DBLog.LogErrorMessage(ex);
                throw;
            }

            return ret;
        }


        [Function(Name = "dbo.[_ItemSuspect_UPDATE]")]
        public int _ItemSuspect_UPDATE([Parameter(Name = "ItemID", DbType = "BigInt")] System.Nullable<long> itemID, [Parameter(Name = "ReturnItemID", DbType = "BigInt")] System.Nullable<long> returnItemID, [Parameter(Name = "BundleID", DbType = "BigInt")] System.Nullable<long> bundleID, [Parameter(Name = "CLID", DbType = "BigInt")] System.Nullable<long> cLID, [Parameter(Name = "FileID", DbType = "BigInt")] System.Nullable<long> fileID, [Parameter(Name = "SuspectType", DbType = "SmallInt")] System.Nullable<short> suspectType, [Parameter(Name = "SuspectStatus", DbType = "SmallInt")] System.Nullable<short> suspectStatus, [Parameter(Name = "SuspectUserID", DbType = "Int")] System.Nullable<int> suspectUserID)
        {
            // Each mapped method resets the wait to 100 ms before its call, overriding any value
            // set on the context beforehand.
            WaitBetweenRetriesMs = 1 * 100;
            return ((int)(ExecuteMethodCallWithRetry(((MethodInfo)(MethodInfo.GetCurrentMethod())), itemID, returnItemID, bundleID, cLID, fileID, suspectType, suspectStatus, suspectUserID).ReturnValue));
        }

        /// <summary>
        /// The ref parameters carry output values. After the call, each is read back by its
        /// zero-based position in the parameter list, so positions 2 to 8 match nItemID through
        /// nErr and must be kept in step if parameters are added or reordered.
        /// </summary>
        [Function(Name = "dbo.[_FindItemByPickListRef]")]
        public int _FindItemByPickListRef([Parameter(DbType = "BigInt")] System.Nullable<long> nFileRef, [Parameter(DbType = "BigInt")] System.Nullable<long> nPickListRef, [Parameter(DbType = "BigInt")] ref System.Nullable<long> nItemID, [Parameter(DbType = "BigInt")] ref System.Nullable<long> nReturnItemID, [Parameter(DbType = "BigInt")] ref System.Nullable<long> nBundleID, [Parameter(DbType = "BigInt")] ref System.Nullable<long> nCLID, [Parameter(DbType = "Int")] ref System.Nullable<int> nChannelID, [Parameter(DbType = "BigInt")] ref System.Nullable<long> nFileID, [Parameter(DbType = "Int")] ref System.Nullable<int> nErr)
        {
            WaitBetweenRetriesMs = 1 * 100;
            IExecuteResult result = this.ExecuteMethodCallWithRetry(((MethodInfo)(MethodInfo.GetCurrentMethod())), nFileRef, nPickListRef, nItemID, nReturnItemID, nBundleID, nCLID, nChannelID, nFileID, nErr);
            nItemID = ((System.Nullable<long>)(result.GetParameterValue(2)));
            nReturnItemID = ((System.Nullable<long>)(result.GetParameterValue(3)));
            nBundleID = ((System.Nullable<long>)(result.GetParameterValue(4)));
            nCLID = ((System.Nullable<long>)(result.GetParameterValue(5)));
            nChannelID = ((System.Nullable<int>)(result.GetParameterValue(6)));
            nFileID = ((System.Nullable<long>)(result.GetParameterValue(7)));
            nErr = ((System.Nullable<int>)(result.GetParameterValue(8)));
            return ((int)(result.ReturnValue));
        }

        /// <summary>
        /// IsComposable marks this as a database function. Called directly, it still runs once
        /// through the retry path and returns its scalar, which may be null.
        /// </summary>
        [Function(Name = "dbo.[_fnLastBundleIDFromYesterday]", IsComposable = true)]
        public System.Nullable<long> _fnLastBundleIDFromYesterday()
        {
            WaitBetweenRetriesMs = 1 * 100;
            return ((System.Nullable<long>)(ExecuteMethodCallWithRetry(((MethodInfo)(MethodInfo.GetCurrentMethod()))).ReturnValue));
        }

        [Function(Name = "dbo.[_fnLastCLIDFromYesterday]", IsComposable = true)]
        public System.Nullable<long> _fnLastCLIDFromYesterday()
        {
            WaitBetweenRetriesMs = 1 * 100;
            return ((System.Nullable<long>)(ExecuteMethodCallWithRetry(((MethodInfo)(MethodInfo.GetCurrentMethod()))).ReturnValue));
        }

        [Function(Name = "dbo.[_fnLastItemIDFromYesterday]", IsComposable = true)]
        public System.Nullable<long> _fnLastItemIDFromYesterday()
        {
            WaitBetweenRetriesMs = 1 * 100;
            return ((System.Nullable<long>)(ExecuteMethodCallWithRetry(((MethodInfo)(MethodInfo.GetCurrentMethod()))).ReturnValue));
        }

        /// <summary>
        /// The ISingleResult comes from the return value and can be enumerated only once.
        /// </summary>
        [Function(Name = "dbo.[_X937_01_File_Retrieve_ByFK]")]
        public ISingleResult<_X937_01_File_Retrieve_ByFKResult> _X937_01_File_Retrieve_ByFK([Parameter(Name = "FileID", DbType = "BigInt")] System.Nullable<long> fileID)
        {
            WaitBetweenRetriesMs = 1 * 100;
            return ((ISingleResult<_X937_01_File_Retrieve_ByFKResult>)(ExecuteMethodCallWithRetry(((MethodInfo)(MethodInfo.GetCurrentMethod())), fileID).ReturnValue));
        }

        [Function(Name = "dbo.[_ItemSuspect_INSERT]")]
        public int _ItemSuspect_INSERT([Parameter(Name = "ItemID", DbType = "BigInt")] System.Nullable<long> itemID, [Parameter(Name = "ReturnItemID", DbType = "BigInt")] System.Nullable<long> returnItemID, [Parameter(Name = "BundleID", DbType = "BigInt")] System.Nullable<long> bundleID, [Parameter(Name = "CLID", DbType = "BigInt")] System.Nullable<long> cLID, [Parameter(Name = "FileID", DbType = "BigInt")] System.Nullable<long> fileID, [Parameter(Name = "ChannelID", DbType = "Int")] System.Nullable<int> channelID, [Parameter(Name = "SuspectType", DbType = "SmallInt")] System.Nullable<short> suspectType, [Parameter(Name = "SuspectStatus", DbType = "SmallInt")] System.Nullable<short> suspectStatus, [Parameter(Name = "SuspectUserID", DbType = "Int")] System.Nullable<int> suspectUserID, [Parameter(Name = "SuspectFields", DbType = "VarChar(50)")] string suspectFields, [Parameter(DbType = "Int")] ref System.Nullable<int> nErr)
        {
            WaitBetweenRetriesMs = 1 * 100;
            IExecuteResult result = this.ExecuteMethodCallWithRetry(((MethodInfo)(MethodInfo.GetCurrentMethod())), itemID, returnItemID, bundleID, cLID, fileID, channelID, suspectType, suspectStatus, suspectUserID, suspectFields, nErr);
            // nErr is the eleventh parameter, so its output value sits at index 10.
            nErr = ((System.Nullable<int>)(result.GetParameterValue(10)));
            return ((int)(result.ReturnValue));
        }
    }
}
