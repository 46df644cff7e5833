/*
 * Declares the P/Invoke bindings to the native license manager twice: AmpLM32 against AmpLM.dll
 * for 32-bit processes and AmpLM64 against AmpLM64.dll for 64-bit ones. It also declares the two
 * structs those calls pass. Both binding classes list the same entry points with the same
 * signatures, so a change to one must be made to the other. Managed wrappers such as
 * RoamingUsersAvailable check Is64 and forward to the matching class. Each DLL is loaded only at
 * the first call into it, so the process never loads the library of the other bitness. Most calls
 * return an int status and hand results back through out, ref or StringBuilder arguments.
 */
using System;
using System.Runtime.InteropServices;
using System.Text;
using MelsaRia.X9Lib;

namespace MelsaRia.Licensing
{
	/// <summary>
	/// Open options for OpenLicenseEx; InitOpenOptions fills the defaults.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct LMOpenOptions
	{
		/// <summary>
		/// With sequential layout the field order here is the native struct's order: nProductCode,
		/// then eType, then four BOOLs. Reordering, removing or inserting a field shifts every
		/// later offset, and the native side then reads the wrong flag.
		/// </summary>
		public LicProductCode nProductCode;
		public LicenseType eType;
		/// <summary>
		/// MarshalAs Bool makes each flag a 4-byte Win32 BOOL (zero is false, anything else true),
		/// not a 1-byte value, so the struct matches int-sized fields on the native side.
		/// </summary>
		[MarshalAs(UnmanagedType.Bool)] public bool bIsTemporary;
		[MarshalAs(UnmanagedType.Bool)] public bool bAllowVM;
		[MarshalAs(UnmanagedType.Bool)] public bool bSkipUser;
		[MarshalAs(UnmanagedType.Bool)] public bool bLicMgr;
	}

	/// <summary>
	/// The authorization held in a license file.
	/// </summary>
	[StructLayout(LayoutKind.Sequential)]
	internal struct AmpLMAuthorization
	{
		/// <summary>
		/// The only field, marshalled as a 4-byte BOOL, so the block the native call fills through
		/// AmpLMAuthorization is 4 bytes long.
		/// </summary>
		[MarshalAs(UnmanagedType.Bool)] public bool bIsServerLicense;
	}

	/// <summary>
	/// The license manager bindings for a 32-bit process.
	/// </summary>
	internal static class AmpLM32
	{
		/// <summary>
		/// The file is found by the runtime's DLL search at the first call through this class, not
		/// when the assembly loads. If it cannot be found, that first call throws
		/// DllNotFoundException.
		/// </summary>
		const string DLL = "AmpLM.dll";

		/// <summary>
		/// No CallingConvention is given, so every call here uses the platform default, which is
		/// stdcall on 32-bit Windows. SetLastError is not set either, so Marshal.GetLastWin32Error
		/// does not reflect these calls.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int LMGetLastError();
		/// <summary>
		/// The native side writes the handle into the out IntPtr, which is pointer-sized and so 4
		/// bytes in this class. The handle is only a value passed back to later calls such as
		/// CloseLicense.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int OpenLicenseFile(string filename, out IntPtr handle);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int OpenLicenseInRegistry(string fileName, out IntPtr licHandle);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int CreateLicenseFile(string filename);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int CloseLicense(IntPtr licHandle);
		/// <summary>
		/// Both CloseLicenseFile overloads bind the same export. This one passes the address of the
		/// caller's handle variable, so the native side can write to it. The next one passes the
		/// handle value itself.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int CloseLicenseFile(ref IntPtr licHandle);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int CloseLicenseFile(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int DeleteLicenseFromRegistry(string fileName);
		/// <summary>
		/// The ref uint goes in with the caller's value and comes back with whatever the native
		/// side wrote, so the variable must be initialised before the call.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int XferNumericData(IntPtr licHandle, uint mode, uint index, ref uint data);
		/// <summary>
		/// The StringBuilder is marshalled as an ANSI buffer whose size is its capacity. No length
		/// is passed, so the capacity the caller sets is all the room the native side has; the same
		/// holds for GetErrorText, GetServerPath, GetVersion and GetRoamFilename.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int XferStringData(IntPtr licHandle, uint mode, uint index, StringBuilder data);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetExpirationDate(IntPtr licHandle, out uint expDate);
		/// <summary>
		/// The IntPtr is passed through unchanged as a raw address. The caller owns the memory
		/// behind it and must make it large enough, since no size goes with it.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetNicCompID(IntPtr data);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetDiskCompID(IntPtr data);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int zpp_valdate(IntPtr licHandle);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int zpp_expired(IntPtr licHandle);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int zpp_update(IntPtr licHandle, int flag);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int zpp_bittest(uint bitField, int bitNumber);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetErrorText(int number, StringBuilder buffer);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsServerLicense(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int CloseLicenseUser(ref IntPtr hLicenseUser);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsUserLicenseActive(ref IntPtr hLicenseUser);
		/// <summary>
		/// The flags here are plain ints (0 or nonzero), unlike the BOOL fields of LMOpenOptions.
		/// eType is passed as the underlying integer of LicenseType.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int OpenLicenseExOld(int nProductCode, LicenseType eType, int bIsTemporary, int bAllowVM, out IntPtr hLicenseFile, out IntPtr hLicenseUser);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetRoamingUserCounts(IntPtr hLicenseFile, int product, int bIsTemporary, out int nAvailable, out int nUsed);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetServerPath(StringBuilder serverPath);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetServerPath2(StringBuilder serverPath);
		/// <summary>
		/// CharSet.Ansi converts the string to the system ANSI code page on the way in. Characters
		/// outside that code page may be replaced before the native side sees them.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int SetServerPath(string serverPath);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int SetServerPath2(string serverPath);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int CopyLicenseToFile(IntPtr hLicenseFile, string filename);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int ValidateMachine(IntPtr hLicenseFile, int nAllowVM);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int SetExpirationDate(IntPtr hLicenseFile, int month_hours, int day_minutes, int year_secs);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsUNCRequired(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetVersion(StringBuilder version);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsRoamingLicense(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int ValidateExpirationDate(IntPtr hLicenseFile);
		/// <summary>
		/// The bit field is passed by ref, so the native side changes the caller's variable in
		/// place. zpp_bittest only takes the field by value and cannot change it.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int zpp_bitset(ref uint bit_field, int bit_number);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int SetDirDateTime(IntPtr hLicenseFile, int year, int month, int day, int hour, int min, int sec);
		/// <summary>
		/// The six out ints are written by the native side; their values are unset if it does not
		/// write them, so read them only after checking the status.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetDirDateTime2(IntPtr hLicenseFile, out int year, out int month, out int day, out int hour, out int min, out int sec);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int ValidateDirectoryDate(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int OpenLicenseInRegistryEx(int nProductCode, int bIsTemporary, out IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetRoamFilename(StringBuilder sbFullPath, int nTemporary, string strServerPath, int nProductCode);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsLSLicense(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsLSVirtualAllowed(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int LMIsVirtualMachine();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetLastUsedDateTime(IntPtr hLicenseFile, out int year, out int month, out int day, out int hour, out int min, out int sec);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetExpirationDate2(IntPtr hLicenseFile, out int year, out int month, out int day);
		/// <summary>
		/// LMOpenOptions is passed by value: the struct is copied into the call, and nothing the
		/// native side writes to it comes back. InitOpenOptions, next, fills a struct through out,
		/// which can then be changed and passed here.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int OpenLicenseExPrivate(LMOpenOptions options, out IntPtr hLicenseFile, out IntPtr hLicenseUser);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int InitOpenOptions(out LMOpenOptions options);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int AMPSQL_IsEnabled();
		/// <summary>
		/// Both arguments go in and come back. roamingEnvironment travels as a 4-byte BOOL each
		/// way, and available is read and written as an int.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int RoamingUsersAvailable(int product, [MarshalAs(UnmanagedType.Bool)] ref bool roamingEnvironment, ref int available);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int LicServer_IsLicenseServer();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int LicServer_GetNumUsersAllowed();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int SetServerPathForAdmin(string serverPath);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int LMGetLicMgrLastModified(out int YYYYMMDD, out int HHMM);
		/// <summary>
		/// No return value, so the call gives no status to check.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern void LicServer_Reset();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsRoamable(int nProduct);
		/// <summary>
		/// The UInt32 comes back as the raw 32-bit value with no conversion.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern UInt32 AMP_Features(int nProduct);
		/// <summary>
		/// The marshaller neither converts nor releases memory behind a returned IntPtr. The caller
		/// has to read that memory itself, and the binding does not free it.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern IntPtr AMP_Customer(int nProduct);
		/// <summary>
		/// A bool return with no MarshalAs is read as a 4-byte BOOL by default P/Invoke
		/// marshalling, so any nonzero value becomes true.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern bool AMPWEB_IsEnabled();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern bool AMPWEB_CAR();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern UInt32 AMPWEB_Features();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern void AMPWEB_Reset();
		/// <summary>
		/// The out struct is filled by the native side. Because of the struct's layout, only the
		/// 4-byte BOOL at its start is read back.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int AmpLMAuthorization(IntPtr hLicenseFile, out AmpLMAuthorization Auth);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern bool IsTransferLicense(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern bool IsInternalTemporary(IntPtr hLicenseFile);
		/// <summary>
		/// These bool parameters also default to 4-byte BOOLs. A bare C++ bool of one byte would
		/// not match that size.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetStaleRoamingUserCount(int product, bool bIsTemporary, bool bPrimaryServer, out int nStaleCount);
		/// <summary>
		/// The size argument is separate from the StringBuilder's capacity. It should not exceed
		/// that capacity, or the native side may write past the buffer the marshaller allocated.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int AX9LIB_DaysLeftText(StringBuilder text, int size);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int AX9LIB_DaysLeft();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int AMPLIB_DaysLeftText(StringBuilder text, int size);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int AMPLIB_DaysLeft();
	}

	/// <summary>
	/// The license manager bindings for a 64-bit process.
	/// </summary>
	internal static class AmpLM64
	{
		/// <summary>
		/// In a 64-bit process IntPtr is 8 bytes, so every handle and pointer in these signatures
		/// widens with it. The int, uint and enum arguments stay 4 bytes.
		/// </summary>
		const string DLL = "AmpLM64.dll";

		/// <summary>
		/// x64 has a single calling convention, so the stdcall default that matters in AmpLM32 has
		/// no effect here.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int LMGetLastError();
		/// <summary>
		/// The 8-byte handle returned here must be kept as an IntPtr. Storing it in an int would
		/// drop its upper half.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int OpenLicenseFile(string filename, out IntPtr handle);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int OpenLicenseInRegistry(string fileName, out IntPtr licHandle);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int CreateLicenseFile(string filename);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int CloseLicense(IntPtr licHandle);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int CloseLicenseFile(ref IntPtr licHandle);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int CloseLicenseFile(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int DeleteLicenseFromRegistry(string fileName);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int XferNumericData(IntPtr licHandle, uint mode, uint index, ref uint data);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int XferStringData(IntPtr licHandle, uint mode, uint index, StringBuilder data);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetExpirationDate(IntPtr licHandle, out uint expDate);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetNicCompID(IntPtr data);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetDiskCompID(IntPtr data);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int zpp_valdate(IntPtr licHandle);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int zpp_expired(IntPtr licHandle);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int zpp_update(IntPtr licHandle, int flag);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int zpp_bittest(uint bitField, int bitNumber);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetErrorText(int number, StringBuilder buffer);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsServerLicense(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int CloseLicenseUser(ref IntPtr hLicenseUser);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsUserLicenseActive(ref IntPtr hLicenseUser);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int OpenLicenseExOld(int nProductCode, LicenseType eType, int bIsTemporary, int bAllowVM, out IntPtr hLicenseFile, out IntPtr hLicenseUser);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetRoamingUserCounts(IntPtr hLicenseFile, int product, int bIsTemporary, out int nAvailable, out int nUsed);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetServerPath(StringBuilder serverPath);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetServerPath2(StringBuilder serverPath);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int SetServerPath(string serverPath);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int SetServerPath2(string serverPath);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int CopyLicenseToFile(IntPtr hLicenseFile, string filename);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int ValidateMachine(IntPtr hLicenseFile, int nAllowVM);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int SetExpirationDate(IntPtr hLicenseFile, int month_hours, int day_minutes, int year_secs);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsUNCRequired(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetVersion(StringBuilder version);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsRoamingLicense(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int ValidateExpirationDate(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int zpp_bitset(ref uint bit_field, int bit_number);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int SetDirDateTime(IntPtr hLicenseFile, int year, int month, int day, int hour, int min, int sec);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetDirDateTime2(IntPtr hLicenseFile, out int year, out int month, out int day, out int hour, out int min, out int sec);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int ValidateDirectoryDate(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int OpenLicenseInRegistryEx(int nProductCode, int bIsTemporary, out IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetRoamFilename(StringBuilder sbFullPath, int nTemporary, string strServerPath, int nProductCode);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsLSLicense(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsLSVirtualAllowed(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int LMIsVirtualMachine();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetLastUsedDateTime(IntPtr hLicenseFile, out int year, out int month, out int day, out int hour, out int min, out int sec);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetExpirationDate2(IntPtr hLicenseFile, out int year, out int month, out int day);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int OpenLicenseExPrivate(LMOpenOptions options, out IntPtr hLicenseFile, out IntPtr hLicenseUser);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int InitOpenOptions(out LMOpenOptions options);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int AMPSQL_IsEnabled();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int RoamingUsersAvailable(int product, [MarshalAs(UnmanagedType.Bool)] ref bool roamingEnvironment, ref int available);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int LicServer_IsLicenseServer();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int LicServer_GetNumUsersAllowed();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int SetServerPathForAdmin(string serverPath);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int LMGetLicMgrLastModified(out int YYYYMMDD, out int HHMM);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern void LicServer_Reset();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int IsRoamable(int nProduct);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern UInt32 AMP_Features(int nProduct);
		/// <summary>
		/// The returned address is 8 bytes wide in this class. The caller must read it with the
		/// same care as in AmpLM32.
		/// </summary>
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern IntPtr AMP_Customer(int nProduct);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern bool AMPWEB_IsEnabled();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern bool AMPWEB_CAR();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern UInt32 AMPWEB_Features();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern void AMPWEB_Reset();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int AmpLMAuthorization(IntPtr hLicenseFile, out AmpLMAuthorization Auth);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern bool IsTransferLicense(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern bool IsInternalTemporary(IntPtr hLicenseFile);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int GetStaleRoamingUserCount(int product, bool bIsTemporary, bool bPrimaryServer, out int nStaleCount);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int AX9LIB_DaysLeftText(StringBuilder text, int size);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int AX9LIB_DaysLeft();
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int AMPLIB_DaysLeftText(StringBuilder text, int size);
		[DllImport(DLL, CharSet = CharSet.Ansi)] internal static extern int AMPLIB_DaysLeft();
	}

	public static partial class AmpLM
	{
		/// <summary>
		/// The roaming users still available for a product, and whether it runs in a roaming
		/// environment.
		/// </summary>
		internal static int RoamingUsersAvailable(int product, ref bool roamingEnvironment, ref int available)
		{
			// When Is64 is true the 64-bit binding is used, otherwise the 32-bit one, and the
			// native status is returned unchanged. Both ref arguments pass the caller's starting
			// values in and carry the results back.
			if (Is64)
				return AmpLM64.RoamingUsersAvailable(product, ref roamingEnvironment, ref available);
			else
				return AmpLM32.RoamingUsersAvailable(product, ref roamingEnvironment, ref available);
		}
	}
}
