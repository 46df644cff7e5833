/*
 * Routes each license call to AmpLM64 or AmpLM32 according to the bitness of the running process,
 * giving the rest of the AmpLM partial class one set of entry points. Results come back unchanged,
 * mostly int status codes that callers compare with Success. Out and ref parameters go straight
 * through, so handles and values land in the caller's own variables. Only IsRoamable and
 * AMP_Customer convert a result: the first maps an int to a bool, the second copies a native ANSI
 * string. No method here throws on a failure status; that is left to the helpers that call them.
 */
using System;
using System.Text;
using System.Runtime.InteropServices;
using System.IO;
using MelsaRia.X9Lib;

namespace MelsaRia.Licensing
{
	public static partial class AmpLM
	{
			/// <summary>
			/// Set once during type initialisation: IntPtr.Size is 8 in a 64-bit process and 4 in a
			/// 32-bit one, and this cannot change while the process runs. Every dispatcher in each
			/// part of the partial class branches on this shared flag.
			/// </summary>
			private static bool Is64 = (IntPtr.Size == 8);

			/// <summary>
			/// Retyrn the error code for the last function call
			/// </summary>
			/// <returns>The error code for the last call</returns>
			internal static int LMGetLastError()
			{
				// GetErrorText() feeds this code into the text lookup, so it describes the call
				// just made on the matching side.
				if (Is64)
					return AmpLM64.LMGetLastError();
				else
					return AmpLM32.LMGetLastError();
			}

			#region license file calls

			/// <summary>
			/// Open a License File 
			/// </summary>
			/// <param name="filename">The filename of the license file</param>
			/// <param name="handle">The license handle returned</param>
			/// <returns>error code</returns>
			internal static int OpenLicenseFile(string filename, out IntPtr handle)
			{
				// handle is an out value written by the native side. OpenLicenseFileRetry wraps
				// this call with retries on code 18.
				if (Is64)
					return AmpLM64.OpenLicenseFile(filename, out handle);
				else
					return AmpLM32.OpenLicenseFile(filename, out handle);
			}

			/// <summary>
			/// Open License in Registry
			/// </summary>
			/// <returns>Error code</returns>
			internal static int OpenLicenseInRegistry(string fileName, out IntPtr licHandle)
			{
				// Returns the status, and licHandle receives whatever the native side writes for
				// the license named by fileName.
				if (Is64)
					return AmpLM64.OpenLicenseInRegistry(fileName, out licHandle);
				else
					return AmpLM32.OpenLicenseInRegistry(fileName, out licHandle);
			}

			/// <summary>
			/// Create a license file
			/// </summary>
			/// <param name="filename">filename to create</param>
			/// <returns>Error code</returns>
			internal static int CreateLicenseFile(string filename)
			{
				if (Is64)
					return AmpLM64.CreateLicenseFile(filename);
				else
					return AmpLM32.CreateLicenseFile(filename);
			}

			/// <summary>
			/// Close a license file
			/// </summary>
			/// <param name="licHandle">license handle</param>
			/// <returns>Error code</returns>
			internal static int CloseLicense(IntPtr licHandle)
			{
				// Takes the handle by value and cannot clear the caller's variable.
				// CloseLicenseFile(ref IntPtr, string) retries this call and zeroes the handle
				// itself after success.
				if (Is64)
					return AmpLM64.CloseLicense(licHandle);
				else
					return AmpLM32.CloseLicense(licHandle);
			}

			/// <summary>
			/// Close a license file
			/// </summary>
			/// <param name="licHandle">license handle</param>
			/// <returns>Error code</returns>
			internal static int CloseLicenseFile(ref IntPtr licHandle)
			{
				// This is a separate native entry point from CloseLicense, and the ref lets the
				// native side change the caller's handle variable.
				if (Is64)
					return AmpLM64.CloseLicenseFile(ref licHandle);
				else
					return AmpLM32.CloseLicenseFile(ref licHandle);
			}

			/// <summary>
			/// Delete the license from the registry
			/// </summary>
			/// <returns>return code</returns>
			internal static int DeleteLicenseFromRegistry(string fileName)
			{
				if (Is64)
					return AmpLM64.DeleteLicenseFromRegistry(fileName);
				else
					return AmpLM32.DeleteLicenseFromRegistry(fileName);
			}

			/// <summary>
			/// Tranfer writ2 license data
			/// </summary>
			/// <returns>error code</returns>
			internal static int XferNumericData(IntPtr licHandle, uint mode, uint index, ref uint data)
			{
				if (Is64)
					return AmpLM64.XferNumericData(licHandle, mode, index, ref data);
				else
					return AmpLM32.XferNumericData(licHandle, mode, index, ref data);
			}

			/// <summary>
			/// data is a caller-sized StringBuilder that interop passes in and copies back, so its
			/// capacity limits what can be returned.
			/// </summary>
			internal static int XferStringData(IntPtr licHandle, uint mode, uint index, StringBuilder data)
			{
				if (Is64)
					return AmpLM64.XferStringData(licHandle, mode, index, data);
				else
					return AmpLM32.XferStringData(licHandle, mode, index, data);
			}

			/// <summary>
			/// Reports the date as one uint. The DateTime helper in this class uses
			/// GetExpirationDate2 instead, which returns year, month and day separately.
			/// </summary>
			internal static int GetExpirationDate(IntPtr licHandle, out uint expDate)
			{
				if (Is64)
					return AmpLM64.GetExpirationDate(licHandle, out expDate);
				else
					return AmpLM32.GetExpirationDate(licHandle, out expDate);
			}

			/// <summary>
			/// data is a raw pointer to memory the caller owns and must keep valid for the call;
			/// nothing here allocates or frees it.
			/// </summary>
			internal static int GetNicCompID(IntPtr data)
			{
				if (Is64)
					return AmpLM64.GetNicCompID(data);
				else
					return AmpLM32.GetNicCompID(data);
			}

			/// <summary>
			/// Uses the same raw-pointer contract as GetNicCompID.
			/// </summary>
			internal static int GetDiskCompID(IntPtr data)
			{
				if (Is64)
					return AmpLM64.GetDiskCompID(data);
				else
					return AmpLM32.GetDiskCompID(data);
			}

			internal static int zpp_valdate(IntPtr licHandle)
			{
				if (Is64)
					return AmpLM64.zpp_valdate(licHandle);
				else
					return AmpLM32.zpp_valdate(licHandle);
			}

			internal static int zpp_expired(IntPtr licHandle)
			{
				if (Is64)
					return AmpLM64.zpp_expired(licHandle);
				else
					return AmpLM32.zpp_expired(licHandle);
			}

			internal static int zpp_update(IntPtr licHandle, int flag)
			{
				if (Is64)
					return AmpLM64.zpp_update(licHandle, flag);
				else
					return AmpLM32.zpp_update(licHandle, flag);
			}

			/// <summary>
			/// Takes the bit field by value, unlike zpp_bitset, which takes it by ref.
			/// </summary>
			internal static int zpp_bittest(uint bitField, int bitNumber)
			{
				if (Is64)
					return AmpLM64.zpp_bittest(bitField, bitNumber);
				else
					return AmpLM32.zpp_bittest(bitField, bitNumber);
			}
			
			/// <summary>
			/// The caller sizes buffer; GetErrorText(int) uses MaxErrorTextLength + 1 characters.
			/// </summary>
			internal static int GetErrorText(int number, StringBuilder buffer)
			{
				if (Is64)
					return AmpLM64.GetErrorText(number, buffer);
				else
					return AmpLM32.GetErrorText(number, buffer);
			}

			internal static int IsServerLicense(IntPtr hLicenseFile)
			{
				if (Is64)
					return AmpLM64.IsServerLicense(hLicenseFile);
				else
					return AmpLM32.IsServerLicense(hLicenseFile);
			}

			/// <summary>
			/// Both user-license calls take the handle by ref, so the native side can change the
			/// caller's variable.
			/// </summary>
			internal static int CloseLicenseUser(ref IntPtr hLicenseUser)
			{
				if (Is64)
					return AmpLM64.CloseLicenseUser(ref hLicenseUser);
				else
					return AmpLM32.CloseLicenseUser(ref hLicenseUser);
			}

			internal static int IsUserLicenseActive(ref IntPtr hLicenseUser)
			{
				if (Is64)
					return AmpLM64.IsUserLicenseActive(ref hLicenseUser);
				else
					return AmpLM32.IsUserLicenseActive(ref hLicenseUser);
			}

			/// <summary>
			/// bIsTemporary and bAllowVM are ints, not bools, so callers pass 1 or 0. Both handles
			/// come back through out parameters.
			/// </summary>
			internal static int OpenLicenseExOld(int nProductCode, LicenseType eType, int bIsTemporary, int bAllowVM, out IntPtr hLicenseFile, out IntPtr hLicenseUser)
			{
				if (Is64)
					return AmpLM64.OpenLicenseExOld(nProductCode, eType, bIsTemporary, bAllowVM, out hLicenseFile, out hLicenseUser);
				else
					return AmpLM32.OpenLicenseExOld(nProductCode, eType, bIsTemporary, bAllowVM, out hLicenseFile, out hLicenseUser);
			}
			/// <summary>
			/// Returns the status and writes both counts through out parameters.
			/// </summary>
			internal static int GetRoamingUserCounts(IntPtr hLicenseFile, int product, int bIsTemporary, out int nAvailable, out int nUsed)
			{
				if (Is64)
					return AmpLM64.GetRoamingUserCounts(hLicenseFile, product, bIsTemporary, out nAvailable, out nUsed);
				else
					return AmpLM32.GetRoamingUserCounts(hLicenseFile, product, bIsTemporary, out nAvailable, out nUsed);
			}
			/// <summary>
			/// This third close variant takes the handle by value, so the caller's variable is left
			/// as it was.
			/// </summary>
			internal static int CloseLicenseFile(IntPtr hLicenseFile)
			{
				if (Is64)
					return AmpLM64.CloseLicenseFile(hLicenseFile);
				else
					return AmpLM32.CloseLicenseFile(hLicenseFile);
			}

			/// <summary>
			/// The caller sizes serverPath; GetServerPath() supplies 256 characters.
			/// </summary>
			internal static int GetServerPath(StringBuilder serverPath)
			{
				if (Is64)
					return AmpLM64.GetServerPath(serverPath);
				else
					return AmpLM32.GetServerPath(serverPath);
			}

			internal static int GetServerPath2(StringBuilder serverPath)
			{
				if (Is64)
					return AmpLM64.GetServerPath2(serverPath);
				else
					return AmpLM32.GetServerPath2(serverPath);
			}

			internal static int SetServerPath(string serverPath)
			{
				if (Is64)
					return AmpLM64.SetServerPath(serverPath);
				else
					return AmpLM32.SetServerPath(serverPath);
			}

			internal static int SetServerPath2(string serverPath)
			{
				if (Is64)
					return AmpLM64.SetServerPath2(serverPath);
				else
					return AmpLM32.SetServerPath2(serverPath);
			}

			/// <summary>
			/// CopyLicenseToFileRetry calls this up to ten times and retries any failure.
			/// </summary>
			internal static int CopyLicenseToFile(IntPtr hLicenseFile, string filename)
			{
				if (Is64)
					return AmpLM64.CopyLicenseToFile(hLicenseFile, filename);
				else
					return AmpLM32.CopyLicenseToFile(hLicenseFile, filename);
			}

			/// <summary>
			/// nAllowVM is an int flag rather than a bool.
			/// </summary>
			internal static int ValidateMachine(IntPtr hLicenseFile, int nAllowVM)
			{
				if (Is64)
					return AmpLM64.ValidateMachine(hLicenseFile, nAllowVM);
				else
					return AmpLM32.ValidateMachine(hLicenseFile, nAllowVM);
			}

			/// <summary>
			/// The three values pass through unconverted; SetExpirationDateRetry adds the code-18
			/// retry.
			/// </summary>
			internal static int SetExpirationDate(IntPtr hLicenseFile, int month_hours, int day_minutes, int year_secs)
			{
				if (Is64)
					return AmpLM64.SetExpirationDate(hLicenseFile, month_hours, day_minutes, year_secs);
				else
					return AmpLM32.SetExpirationDate(hLicenseFile, month_hours, day_minutes, year_secs);
			}

			internal static int IsUNCRequired(IntPtr hLicenseFile)
			{
				if (Is64)
					return AmpLM64.IsUNCRequired(hLicenseFile);
				else
					return AmpLM32.IsUNCRequired(hLicenseFile);
			}

			internal static int GetVersion(StringBuilder version)
			{
				if (Is64)
					return AmpLM64.GetVersion(version);
				else
					return AmpLM32.GetVersion(version);
			}

			internal static int IsRoamingLicense(IntPtr hLicenseFile)
			{
				if (Is64)
					return AmpLM64.IsRoamingLicense(hLicenseFile);
				else
					return AmpLM32.IsRoamingLicense(hLicenseFile);
			}

			internal static int ValidateExpirationDate(IntPtr hLicenseFile)
			{
				if (Is64)
					return AmpLM64.ValidateExpirationDate(hLicenseFile);
				else
					return AmpLM32.ValidateExpirationDate(hLicenseFile);
			}

			/// <summary>
			/// bit_field is by ref so the native call can change a bit in the caller's variable.
			/// </summary>
			internal static int zpp_bitset(ref uint bit_field, int bit_number)
			{
				if (Is64)
					return AmpLM64.zpp_bitset(ref bit_field, bit_number);
				else
					return AmpLM32.zpp_bitset(ref bit_field, bit_number);
			}

			/// <summary>
			/// SetDirDateTime(IntPtr, DateTime) and its retry variant break a DateTime into these
			/// six parts.
			/// </summary>
			internal static int SetDirDateTime(IntPtr hLicenseFile, int year, int month, int day, int hour, int min, int sec)
			{
				if (Is64)
					return AmpLM64.SetDirDateTime(hLicenseFile, year, month, day, hour, min, sec);
				else
					return AmpLM32.SetDirDateTime(hLicenseFile, year, month, day, hour, min, sec);
			}

			/// <summary>
			/// GetDirDateTime builds a DateTime from the six outputs only when this returns
			/// Success.
			/// </summary>
			internal static int GetDirDateTime2(IntPtr hLicenseFile, out int year, out int month, out int day, out int hour, out int min, out int sec)
			{
				if (Is64)
					return AmpLM64.GetDirDateTime2(hLicenseFile, out year, out month, out day, out hour, out min, out sec);
				else
					return AmpLM32.GetDirDateTime2(hLicenseFile, out year, out month, out day, out hour, out min, out sec);
			}

			internal static int ValidateDirectoryDate(IntPtr hLicenseFile)
			{
				if (Is64)
					return AmpLM64.ValidateDirectoryDate(hLicenseFile);
				else
					return AmpLM32.ValidateDirectoryDate(hLicenseFile);
			}
			
			/// <summary>
			/// bIsTemporary is an int. OpenLicenseInRegistryEx(int, bool) converts a bool to 1 or 0
			/// and throws on failure.
			/// </summary>
			internal static int OpenLicenseInRegistryEx(int nProductCode, int bIsTemporary, out IntPtr hLicenseFile)
			{
				if (Is64)
					return AmpLM64.OpenLicenseInRegistryEx(nProductCode, bIsTemporary, out hLicenseFile);
				else
					return AmpLM32.OpenLicenseInRegistryEx(nProductCode, bIsTemporary, out hLicenseFile);
			}

			/// <summary>
			/// Give a product code, get the path and filename that
			/// holds the roaming license count
			/// </summary>
			/// <param name="sbFullPath"></param>
			/// <param name="nTemporary"></param>
			/// <param name="strServerPath"></param>
			/// <param name="nProductCode"></param>
			/// <returns></returns>
			internal static int GetRoamFilename(StringBuilder sbFullPath, int nTemporary, string strServerPath, int nProductCode)
			{
				// The argument order differs from GetRoamFilename(string, bool, int): the buffer
				// and flag come before the server path here. That helper supplies a 255-character
				// buffer.
				if (Is64)
					return AmpLM64.GetRoamFilename(sbFullPath, nTemporary, strServerPath, nProductCode);
				else
					return AmpLM32.GetRoamFilename(sbFullPath, nTemporary, strServerPath, nProductCode);
			}

			internal static int IsLSLicense(IntPtr hLicenseFile)
			{
				if (Is64)
					return AmpLM64.IsLSLicense(hLicenseFile);
				else
					return AmpLM32.IsLSLicense(hLicenseFile);
			}

			internal static int IsLSVirtualAllowed(IntPtr hLicenseFile)
			{
				if (Is64)
					return AmpLM64.IsLSVirtualAllowed(hLicenseFile);
				else
					return AmpLM32.IsLSVirtualAllowed(hLicenseFile);
			}

			internal static int LMIsVirtualMachine()
			{
				if (Is64)
					return AmpLM64.LMIsVirtualMachine();
				else
					return AmpLM32.LMIsVirtualMachine();
			}

			/// <summary>
			/// GetLastUsedDateTime(IntPtr) throws on a non-Success status and builds a DateTime
			/// from these six outputs.
			/// </summary>
			internal static int GetLastUsedDateTime(IntPtr hLicenseFile,
					out int year, out int month, out int day, out int hour, out int min, out int sec)
			{
				if (Is64)
					return AmpLM64.GetLastUsedDateTime(hLicenseFile, out year, out month, out day, out hour, out min, out sec);
				else
					return AmpLM32.GetLastUsedDateTime(hLicenseFile, out year, out month, out day, out hour, out min, out sec);
			}

			internal static int GetExpirationDate2(IntPtr hLicenseFile, out int year, out int month, out int day)
			{
				if (Is64)
					return AmpLM64.GetExpirationDate2(hLicenseFile, out year, out month, out day);
				else
					return AmpLM32.GetExpirationDate2(hLicenseFile, out year, out month, out day);
			}

			internal static int OpenLicenseExPrivate(LMOpenOptions options, out IntPtr hLicenseFile, out IntPtr hLicenseUser)
			{
				if (Is64)
					return AmpLM64.OpenLicenseExPrivate(options, out hLicenseFile, out hLicenseUser);
				else
					return AmpLM32.OpenLicenseExPrivate(options, out hLicenseFile, out hLicenseUser);
			}

			/// <summary>
			/// Produces an LMOpenOptions through an out parameter; this is the type that
			/// OpenLicenseExPrivate and OpenLicenseEx accept.
			/// </summary>
			internal static int InitOpenOptions(out LMOpenOptions options)
			{
				if (Is64)
					return AmpLM64.InitOpenOptions(out options);
				else
					return AmpLM32.InitOpenOptions(out options);
			}
			/// <summary>
			/// Unlike its neighbours this method is public, so code outside the assembly can call
			/// it.
			/// </summary>
			public static int AMPSQL_IsEnabled()
			{
				if (Is64)
					return AmpLM64.AMPSQL_IsEnabled();
				else
					return AmpLM32.AMPSQL_IsEnabled();
			}
			internal static int LicServer_IsLicenseServer()
			{
				if (Is64)
					return AmpLM64.LicServer_IsLicenseServer();
				else
					return AmpLM32.LicServer_IsLicenseServer();
			}

			internal static int LicServer_GetNumUsersAllowed()
			{
				if (Is64)
					return AmpLM64.LicServer_GetNumUsersAllowed();
				else
					return AmpLM32.LicServer_GetNumUsersAllowed();
			}

			internal static int SetServerPathForAdmin(string serverPath)
			{
				if (Is64)
					return AmpLM64.SetServerPathForAdmin(serverPath);
				else
					return AmpLM32.SetServerPathForAdmin(serverPath);
			}

			/// <summary>
			/// Both values come back as ints through out parameters, alongside the status.
			/// </summary>
			internal static int LMGetLicMgrLastModified(out int YYYYMMDD, out int HHMM)
			{
				if (Is64)
					return AmpLM64.LMGetLicMgrLastModified(out YYYYMMDD, out HHMM);
				else
					return AmpLM32.LMGetLicMgrLastModified(out YYYYMMDD, out HHMM);
			}

			/// <summary>
			/// Returns nothing, so there is no status to check.
			/// </summary>
			internal static void LicServer_Reset()
			{
				if (Is64)
					AmpLM64.LicServer_Reset();
				else
					AmpLM32.LicServer_Reset();
			}

			/// <summary>
			/// Is a AMP product roamble
			/// </summary>
			internal static bool IsRoamable(LicProductCode nProduct)
			{
				// The enum is cast to int for the call. Any nonzero result counts as true, and 0
				// as false.
				int nReturn = 0;
				if (Is64)
					nReturn = AmpLM64.IsRoamable((int)nProduct);
				else
					nReturn = AmpLM32.IsRoamable((int)nProduct); 

				return (nReturn != 0);
			}

			/// <summary>
			/// Get the features for a product
			/// </summary>
			internal static UInt32 AMP_Features(LicProductCode nProduct)
			{
				// The product enum goes in as its int value, and the unsigned 32-bit result is
				// returned unchanged.
				UInt32 features = 0;

				if (Is64)
					features = AmpLM64.AMP_Features((int)nProduct);
				else
					features = AmpLM32.AMP_Features((int)nProduct);

				return features;
			}

			/// <summary>
			/// Get the customer for a product
			/// </summary>
			internal static string AMP_Customer(LicProductCode nProduct)
			{
				IntPtr ptr = IntPtr.Zero;

				if (Is64)
					ptr = AmpLM64.AMP_Customer((int)nProduct);
				else
					ptr = AmpLM32.AMP_Customer((int)nProduct);

				// Marshal.PtrToStringAnsi copies the text into a new managed string and returns
				// null for IntPtr.Zero. The native memory is not freed here.
				return Marshal.PtrToStringAnsi(ptr);
			}

			#endregion

	}
}
