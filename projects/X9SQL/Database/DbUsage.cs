/*
 * Counts files, items and item amounts for each year and quarter in which files were received,
 * optionally only from a given time on, with one grouped SQL query whose rows become UsageInfo
 * objects. Errors go to DbCommon.HandleException; if that returns, the rows read before the
 * failure are returned.
 */
using System;
using System.Collections.Generic;
using System.Data.SqlClient;

namespace MelsaRia.X9SQL
{
	/// <summary>
	/// Files, items and amount loaded in one calendar quarter.
	/// </summary>
	public class UsageInfo
	{
		public int Year { get; set; }
		public int Quarter { get; set; }
		public int NumFiles { get; set; }
		public int NumItems { get; set; }
		/// <summary>
		/// Null when the quarter's files have no items, since SUM over no values gives NULL.
		/// </summary>
		public decimal? TotalAmount { get; set; }
	}

	/// <summary>
	/// Usage of the database by the quarter the files were received in.
	/// </summary>
	internal static class DbUsage
	{
		public static List<UsageInfo> GetUsageByQuarter(SqlOptions o, DateTime? dtFrom)
		{
			List<UsageInfo> list = new List<UsageInfo>();
			try
			{
				// COUNT(DISTINCT) is needed because the joins repeat each file row once per item;
				// left joins keep itemless files, which COUNT(I.ItemID) skips. A null
				// @fromDateTime makes COALESCE compare RecdDttm with itself, so every file with a
				// receipt time passes.
				string sql = @"SELECT DATEPART(year, F.RecdDttm) AS UsageYear, DATEPART(quarter, F.RecdDttm) AS UsageQuarter,
	COUNT(DISTINCT F.FileID) AS NumFiles, COUNT(I.ItemID) AS NumItems, SUM(I.ItemAmt) AS TotalAmount
FROM _X937_01_File AS F
LEFT OUTER JOIN _X937_10_CashLetter AS C ON C.FileID = F.FileID
LEFT OUTER JOIN _X937_20_Bundle AS B ON B.CLID = C.CLID
LEFT OUTER JOIN _X937_25_Item AS I ON I.BundleID = B.BundleID
WHERE F.RecdDttm >= COALESCE(@fromDateTime, F.RecdDttm)
GROUP BY DATEPART(year, F.RecdDttm), DATEPART(quarter, F.RecdDttm)
ORDER BY UsageYear, UsageQuarter";

				using (SqlConnection sqlCon = new SqlConnection(o.ConnectionString))
				{
					using (SqlCommand sqlCmd = new SqlCommand(sql, sqlCon))
					{
						sqlCmd.Parameters.Add(SqlParameterEx.CreateAsDateTime("@fromDateTime", dtFrom));
						sqlCon.Open();
						using (SqlDataReader rs = sqlCmd.ExecuteReaderWithRetry(o))
						{
							while (rs.Read())
							{
								list.Add(new UsageInfo
								{
									Year = rs.GetInt("UsageYear"),
									Quarter = rs.GetInt("UsageQuarter"),
									NumFiles = rs.GetInt("NumFiles"),
									NumItems = rs.GetInt("NumItems"),
									TotalAmount = rs.GetDecimal("TotalAmount")
								});
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				DbCommon.HandleException(ex, o);
			}
			return list;
		}
	}
}
