/*
 * Adds more dispatchers to the AmpLM partial class, using the shared Is64 flag to call AmpLM64 or
 * AmpLM32. The AMPWEB, transfer and temporary queries return bools directly. The days-left text
 * helpers pre-fill a 256-character StringBuilder with fallback text and return whatever it holds
 * after the native call.
 */
using System;
using System.Text;

namespace MelsaRia.Licensing
{
	public static partial class AmpLM
	{
		#region Wrapper calls

		internal static bool AMPWEB_IsEnabled()
		{
			if (Is64)
				return AmpLM64.AMPWEB_IsEnabled();
			else
				return AmpLM32.AMPWEB_IsEnabled();
		}

		internal static bool AMPWEB_CAR()
		{
			if (Is64)
				return AmpLM64.AMPWEB_CAR();
			else
				return AmpLM32.AMPWEB_CAR();
		}

		internal static UInt32 AMPWEB_Features()
		{
			if (Is64)
				return AmpLM64.AMPWEB_Features();
			else
				return AmpLM32.AMPWEB_Features();
		}

		internal static void AMPWEB_Reset()
		{
			if (Is64)
				AmpLM64.AMPWEB_Reset();
			else
				AmpLM32.AMPWEB_Reset();
		}

		/// <summary>
		/// Auth comes back through an out parameter, together with the int status.
		/// </summary>
		internal static int AmpLMAuthorization(IntPtr hLicenseFile, out AmpLMAuthorization Auth)
		{
			if (Is64)
				return AmpLM64.AmpLMAuthorization(hLicenseFile, out Auth);
			else
				return AmpLM32.AmpLMAuthorization(hLicenseFile, out Auth);
		}

		internal static bool IsTransferLicense(IntPtr hLicenseFile)
		{
			if (Is64)
				return AmpLM64.IsTransferLicense(hLicenseFile);
			else
				return AmpLM32.IsTransferLicense(hLicenseFile);
		}

		internal static bool IsInternalTemporary(IntPtr hLicenseFile)
		{
			if (Is64)
				return AmpLM64.IsInternalTemporary(hLicenseFile);
			else
				return AmpLM32.IsInternalTemporary(hLicenseFile);
		}

		/// <summary>
		/// The bool flags pass straight through, unlike older calls that take 1 or 0 as ints.
		/// </summary>
		internal static int GetStaleRoamingUserCount(int product, bool bIsTemporary, bool bPrimaryServer, out int nStaleCount)
		{
			if (Is64)
				return AmpLM64.GetStaleRoamingUserCount(product, bIsTemporary, bPrimaryServer, out nStaleCount);
			else
				return AmpLM32.GetStaleRoamingUserCount(product, bIsTemporary, bPrimaryServer, out nStaleCount);
		}

		/// <summary>
		/// Text with the days left for the X9 library
		/// </summary>
		internal static string AX9LIB_DaysLeftText()
		{
			StringBuilder sbText = new StringBuilder(256);
			// Callers see this fallback text if the native call leaves the builder unchanged. The
			// native return value is ignored, and 256 is passed to match the capacity.
			sbText.Append("See LicMgr for days remaining");

			if (Is64)
				AmpLM64.AX9LIB_DaysLeftText(sbText, 256);
			else
				AmpLM32.AX9LIB_DaysLeftText(sbText, 256);

			return sbText.ToString();
		}

		internal static int AX9LIB_DaysLeft()
		{
			int nDaysLeft;

			// The native count is returned as is, with no status check.
			if (Is64)
				nDaysLeft = AmpLM64.AX9LIB_DaysLeft();
			else
				nDaysLeft = AmpLM32.AX9LIB_DaysLeft();

			return nDaysLeft;
		}

		/// <summary>
		/// Text with the days left for the AMP library
		/// </summary>
		internal static string AMPLIB_DaysLeftText()
		{
			StringBuilder sbText = new StringBuilder(256);
			// Uses the same fallback pattern as AX9LIB_DaysLeftText.
			sbText.Append("See LicMgr for days remaining");

			if (Is64)
				AmpLM64.AMPLIB_DaysLeftText(sbText, 256);
			else
				AmpLM32.AMPLIB_DaysLeftText(sbText, 256);

			return sbText.ToString();
		}

		internal static int AMPLIB_DaysLeft()
		{
			int nDaysLeft;

			if (Is64)
				nDaysLeft = AmpLM64.AMPLIB_DaysLeft();
			else
				nDaysLeft = AmpLM32.AMPLIB_DaysLeft();

			return nDaysLeft;
		}

		#endregion
	}
}
