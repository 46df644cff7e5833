/*
 * Wraps the raw native license calls of the AmpLM partial class in managed helpers. They assemble
 * date parts into DateTime values, turn fixed-size StringBuilder buffers into strings and convert
 * bool flags to 1 or 0. Most getters throw AmpLMException when a native call does not return
 * Success. GetDirDateTime instead falls back to a default DateTime, and OpenLicenseEx returns the
 * raw code. The Retry methods repeat one call up to NumRetries times, sleeping RetrySleep
 * milliseconds after each failed attempt.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;

namespace MelsaRia.Licensing
{
	public static partial class AmpLM
	{
		#region Date and time helpers

		/// <summary>
		/// Format a date time
		/// </summary>
		/// <returns>Returns date and time, or empty</returns>
		internal static DateTime GetDirDateTime(IntPtr hLicenseFile)
		{
			// Stays default(DateTime), 0001-01-01 00:00:00, when the native read fails, so a
			// failure looks like that date to the caller.
			DateTime dt = new DateTime();
			int year = 0;
			int month = 0;
			int day = 0;
			int hour = 0;
			int min = 0;
			int sec = 0;

			// Even on Success the parts must form a valid date: a month of 0 or April 31 makes the
			// DateTime constructor throw ArgumentOutOfRangeException.
			if (GetDirDateTime2(hLicenseFile, out year, out month, out day, out hour, out min, out sec) == Success)
				dt = new DateTime(year, month, day, hour, min, sec);

			return dt;
		}

		/// <summary>
		/// Only whole seconds reach the native call, so 10:15:30.750 is stored as 10:15:30. The
		/// status is returned without throwing.
		/// </summary>
		internal static int SetDirDateTime(IntPtr hLicenseFile, DateTime dt)
		{
			return AmpLM.SetDirDateTime(hLicenseFile, dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second);
		}
		#endregion

		#region String helpers

		internal static string GetErrorText(int error)
		{
			// The capacity is 255 + 1 = 256 characters. The native status is not checked, so
			// whatever the builder holds is returned.
			StringBuilder sb = new StringBuilder(AmpLM.MaxErrorTextLength + 1);
			GetErrorText(error, sb);
			return sb.ToString();
		}

		/// <summary>
		/// Last error encountered or 0
		/// </summary>
		internal static string GetErrorText()
		{
			return GetErrorText(LMGetLastError());
		}

		/// <summary>
		/// Get the version of the license manager
		/// </summary> 
		internal static string GetVersion()
		{
			// Any status other than Success becomes an AmpLMException rather than an empty string.
			StringBuilder sb = new StringBuilder(128);
			if (AmpLM.GetVersion(sb) != Success)
				throw new AmpLMException();
			return sb.ToString();
		}

		/// <summary>
		/// Get the server path
		/// </summary>
		internal static string GetServerPath()
		{
			StringBuilder sb = new StringBuilder(256);
			if (GetServerPath(sb) != Success)
				throw new AmpLMException();
			return sb.ToString();
		}

		internal static string GetServerPath(bool bTrimLastSlash)
		{
			// Removes at most one trailing backslash: C:\Data\ becomes C:\Data, C:\Data\\ becomes
			// C:\Data\, and a path without one is returned unchanged.
			string sPath = GetServerPath();
			if (sPath.EndsWith(@"\"))
				sPath = sPath.Remove(sPath.Length - 1);
			return sPath;
		}
		/// <summary>
		/// Get the server path
		/// </summary>
		internal static string GetServerPath2()
		{
			StringBuilder sb = new StringBuilder(256);
			if (GetServerPath2(sb) != Success)
				throw new AmpLMException();
			return sb.ToString();
		}
		 
		internal static string GetServerPath2(bool bTrimLastSlash)
		{
			// Trims one trailing backslash in the same way as GetServerPath(bool), but on the
			// GetServerPath2 result.
			string sPath = GetServerPath2();
			if (sPath.EndsWith(@"\"))
				sPath = sPath.Remove(sPath.Length - 1);
			return sPath;
		}
	 
		/// Overload: OpenLicenseInRegistryEx
		/// 
		/// Open the license stored in the registry
		/// March 22, 2010 - Open a license with path item
		/// </summary>
		/// <param name="nProductCode"></param>
		/// <param name="bTemporary"></param>
		/// <returns></returns>
		internal static IntPtr OpenLicenseInRegistryEx(int nProductCode, bool bTemporary)
		{
			IntPtr hLic = IntPtr.Zero;
			// Convert.ToInt32 maps true to 1 and false to 0 for the native int flag.
			int nTemporary = Convert.ToInt32(bTemporary);
			if (OpenLicenseInRegistryEx(nProductCode, nTemporary, out hLic) != Success)
				throw new AmpLMException();
			return hLic;
		}
	 
		/// <summary>
		///  Overload: OpenLicenseEx
		/// 
		/// Open a license, by the struct
		/// 
		/// With test for return value 1014
		/// </summary>
		/// <param name="options"></param>
		/// <param name="hLicenseFile"></param>
		/// <param name="hLicenseUser"></param>
		/// <returns></returns>
		internal static int OpenLicenseEx(LMOpenOptions options, out IntPtr hLicenseFile, out IntPtr hLicenseUser)
		{
			hLicenseFile = IntPtr.Zero;
			hLicenseUser = IntPtr.Zero;
			// Only code 1014 is turned into an exception, and it is a plain System.Exception
			// rather than AmpLMException. Every other code, success or failure, is returned with
			// whatever handles the native call set.
			int nReturn = OpenLicenseExPrivate(options, out hLicenseFile, out hLicenseUser);

			//LM_ACCESS_DENIED
			if (nReturn == 1014)
				throw new Exception("Cannot open the license.  The user probably does not have propper access to the registry.");
			return nReturn;
		}

		 /// <summary>
		/// Convenience function to return str & is temporary
		/// </summary>
		/// <param name="strServerPath"></param>
		/// <param name="bTemporary"></param>
		/// <param name="nProductCode"></param>
		/// <returns></returns>
		internal static string GetRoamFilename(string strServerPath, bool bTemporary, int nProductCode)
		{
			//MAX_PATH
			StringBuilder sbFullPath = new StringBuilder(255);
			int nTemporary = Convert.ToInt32(bTemporary);
			if (GetRoamFilename(sbFullPath, nTemporary, strServerPath, nProductCode) != Success)
				throw new AmpLMException();
			
			return sbFullPath.ToString();
		}

		#endregion

		#region Glue code
		internal static DateTime GetLastUsedDateTime(IntPtr hLicenseFile)
		{
			int year;
			int month;
			int day;
			int hour;
			int min;
			int sec;
			// A non-Success status throws before the parts are used. On success, out-of-range
			// parts still make the DateTime constructor throw.
			if (GetLastUsedDateTime(hLicenseFile, out year, out month,
							 out day, out hour, out min, out sec) != Success)
				throw new AmpLMException();

			return new DateTime(year, month, day, hour, min, sec);
		}

		internal static DateTime GetExpirationDate(IntPtr hLicenseFile)
		{
			int year;
			int month;
			int day;
			if (GetExpirationDate2(hLicenseFile, out year, out month, out day) != Success)
				throw new AmpLMException();
			return new DateTime(year, month, day);
		}

		#endregion

		#region Retry

		/// <summary>
		/// Only code 18 counts as retryable. The loops that consult this stop at any other failure
		/// code.
		/// </summary>
		private static bool IsRetryError(int rc)
		{
			bool bRetryError = false;
			
			if (rc == 18)
				bRetryError = true;
			
			return bRetryError;
		}

		/// <summary>
		/// Wait before the next retry
		/// </summary>
		private static void SleepForRetry()
		{
		  System.Threading.Thread.Sleep(RetrySleep);
		}
		 
		/// <summary>
		/// Open the engine and retry if necessary
		/// 
		/// This is done because of multi threading issues
		/// </summary>
		internal static int OpenLicenseFileRetry(string filename, out IntPtr handle, string sContext)
		{
			// With NumRetries 10 and RetrySleep 1000, a code-18 failure on every attempt means ten
			// opens and ten one-second sleeps, about 10 seconds, before the last code is returned.
			// handle keeps what the final OpenLicenseFile wrote.
			int ret = AmpLM.Success;
			handle = IntPtr.Zero;

			for (int i = 0; i < NumRetries; i++ )
			{
				ret = OpenLicenseFile(filename, out handle);
				if ((ret == Success) || (!IsRetryError(ret)))
					break;

				SleepForRetry();
			}
			return ret;
		}

		/// <summary>
		/// Unlike the code-18 loops, this retries every non-Success result, so a handle that never
		/// closes costs all ten attempts. It calls CloseLicense, not the native CloseLicenseFile
		/// variants.
		/// </summary>
		internal static int CloseLicenseFile(ref IntPtr licHandle, string sContext)
		{
			int ret = AmpLM.Success;

			for (int i = 0; i < NumRetries; i++)
			{
				ret = AmpLM.CloseLicense(licHandle);
				if (ret == Success)
					break;
				
				SleepForRetry();
			}

			//NOTE: THESE COULD SUPPORT A 0 FOR THE LICENSE HANDLE
			if (ret == Success)
				licHandle = IntPtr.Zero;

			// The handle was zeroed only on success, so after a failure the caller still holds the
			// original value.
			return (ret);
		}


		internal static int CopyLicenseToFileRetry(IntPtr hLicenseFile, string filename, string sContext)
		{
			int ret = AmpLM.Success;

			for (int i = 0; i < NumRetries; i++)
			{
				ret = AmpLM.CopyLicenseToFile(hLicenseFile, filename);

				if (ret == Success)
					break;
				
				SleepForRetry();
			}
			return (ret);
		}


		internal static int SetExpirationDateRetry(IntPtr hLicenseFile, int month_hours, int day_minutes,
				int year_secs, string sContext)
		{
			int ret = Success;

			for (int i = 0; i < NumRetries; i++)
			{
				ret = AmpLM.SetExpirationDate(hLicenseFile, month_hours, day_minutes, year_secs);

				if ((ret == AmpLM.Success) || (!IsRetryError(ret)))
					break;

				SleepForRetry();
			}
			return (ret);
		}


		internal static int XferStringDataRetry(IntPtr licHandle, uint mode, uint index,
										StringBuilder data, string sContext)
		{
			int ret = Success;

			for (int i = 0; i < NumRetries; i++)
			{
				ret = AmpLM.XferStringData(licHandle, mode, index, data);
				if ((ret == Success) || (!IsRetryError(ret)))
					break;
				SleepForRetry();
			}
			return (ret);
		}


		/// <summary>
		/// Delegates to SetDirDateTime(IntPtr, DateTime), so sub-second precision is lost on every
		/// attempt.
		/// </summary>
		internal static int SetDirDateTimeRetry(IntPtr hLicenseFile, DateTime dt, string sContext)
		{
			int ret = AmpLM.Success;

			for (int i = 0; i < NumRetries; i++)
			{
				ret = AmpLM.SetDirDateTime(hLicenseFile, dt);
				
				if (ret == AmpLM.Success)
					break;
				
				if (!IsRetryError(ret))
					break;

				SleepForRetry();
			}
			return (ret);
		}


		/// <summary>
		/// data is passed by ref, so each retry starts from whatever the previous attempt left in
		/// the caller's variable.
		/// </summary>
		internal static int XferNumericDataRetry(IntPtr licHandle, uint mode, uint index, ref uint data, string sContext)
		{
			int ret = AmpLM.Success;

			for (int i = 0; i < NumRetries; i++)
			{
				ret = AmpLM.XferNumericData(licHandle, mode, index, ref data);
				
				if (ret == Success)
					break;
				
				if (!IsRetryError(ret))
					break;

				SleepForRetry();
			}
			return (ret);
		}

		#endregion

	}

}
