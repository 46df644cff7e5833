/*
 * Sums the file load log into one FileLoadLogInfo, splitting files whose name contains "-Input"
 * from all others. Each group is counted both as loaded and as still matched in _X937_01_File.
 * GetFileLogInfo runs one aggregate query with retry, maps its row and passes any error to
 * DbCommon.HandleException.
 */
using System;
using System.Data.SqlClient;

using MelsaRia.Tools;
using MelsaRia.Tools.Extensions;


namespace MelsaRia.X9SQL.Database
{
	/// <summary>
	/// Access the file load log
	/// </summary>
	public static class DbFileLoadLog
	{
		/// <summary>
		/// Select the file load stats for any file loaded after the specified date
		/// </summary>
		/// <param name="o">SQL Options instance</param>
		/// <param name="dtStart">The earliest file to include</param>
		public static FileLoadLogInfo GetFileLogInfo(SqlOptions o, DateTime dtStart)
		{
			// Stays null unless a row is mapped.
			FileLoadLogInfo info = null;

			try
			{
				// FLoad2 sets IsBofd to 1 when FileName contains "-Input". The LEFT JOIN keeps
				// unmatched log rows with a null F01.FileID, so the InDB sums skip them. Example:
				// "a-Input" with 5 items matched and "b" with 3 unmatched give loaded counts of 1
				// and 1 files and 5 and 3 items, and InDB counts of 1 BOFD file and 5 BOFD items,
				// with 0 for returns.
				string sql = @"SELECT SUM(IsBofd)AS NumBOFDFilesLoaded, 
	SUM(CASE WHEN IsBofd = 1 THEN 0 ELSE 1 END) AS NumReturnFilesLoaded, 
	SUM(CASE WHEN IsBofd = 1 THEN ItemsSaved ELSE 0 END) AS NumBOFDItemsLoaded, 
	SUM(CASE WHEN IsBofd = 1 THEN 0 ELSE ItemsSaved END) AS NumReturnItemsLoaded, 
	SUM(CASE WHEN F01.FileID IS NULL THEN 0 ELSE CASE WHEN IsBofd = 1 THEN 1 ELSE 0 END END) AS NumBOFDFilesInDB, 
	SUM(CASE WHEN F01.FileID IS NULL THEN 0 ELSE CASE WHEN IsBofd = 1 THEN 0 ELSE 1 END END) AS NumReturnFilesInDB, 
	SUM(CASE WHEN F01.FileID IS NULL THEN 0 ELSE CASE WHEN IsBofd = 1 THEN ItemsSaved ELSE 0 END END) AS NumBOFDItemsInDB, 
	SUM(CASE WHEN F01.FileID IS NULL THEN 0 ELSE CASE WHEN IsBofd = 1 THEN 0 ELSE ItemsSaved END END) AS NumReturnItemsInDB 
FROM _FileLoadLog FLoad 
INNER JOIN(SELECT ID, CASE 
	WHEN CHARINDEX('-Input', FileName) > 0 THEN 1 
	ELSE 0 
	END as IsBofd 
	FROM _FileLoadLog) AS FLoad2 ON FLoad2.ID = FLoad.ID 
LEFT OUTER JOIN _X937_01_File F01 ON F01.FileID = FLoad.FileID 
WHERE StartDttm >= @StartDate";

				using (SqlConnection cn = new SqlConnection(o.ConnectionString))
				{
					using (SqlCommand cm = new SqlCommand(sql, cn))
					{
						// The start date is inclusive because the query filters on StartDttm >=
						// @StartDate.
						cm.Parameters.Add(SqlParameterEx.CreateAsDateTime("@StartDate", dtStart));

						cn.Open();
						using (SqlDataReader rs = cm.ExecuteReaderWithRetry(o))
						{
							// With no GROUP BY, the aggregate returns a single row, and the break
							// reads only that row.
							while (rs.Read())
							{
								info = new FileLoadLogInfo();
								info.NumBOFDFilesLoaded = rs.GetInt("NumBOFDFilesLoaded");
								info.NumReturnFilesLoaded = rs.GetInt("NumReturnFilesLoaded");
								info.NumBOFDItemsLoaded = rs.GetInt("NumBOFDItemsLoaded");
								info.NumReturnItemsLoaded = rs.GetInt("NumReturnItemsLoaded");
								info.NumBOFDFilesInDB = rs.GetInt("NumBOFDFilesInDB");
								info.NumReturnFilesInDB = rs.GetInt("NumReturnFilesInDB");
								info.NumBOFDItemsInDB = rs.GetInt("NumBOFDItemsInDB");
								info.NumReturnItemsInDB = rs.GetInt("NumReturnItemsInDB");
								break;
							}
						}
					}
				}

			}
			catch (Exception ex)
			{
				// If the handler returns, the method returns null when the failure came before
				// mapping.
				DbCommon.HandleException(ex, o, "");
			}
			return info;
		}
	}
}
