/*
 * Routes each native license-manager entry point to one of two bindings, AmpLM64 or AmpLM32,
 * chosen by the process pointer size held in Is64, and adds managed conveniences on top. The raw
 * wrappers pass arguments straight through and return the native int status, where Success is 1.
 * The overloads further down turn buffers into strings and date parts into DateTime, and throw
 * AmpLMException, whose message comes from GetErrorText, when a call does not return Success. The
 * Retry methods repeat a call up to NumRetries times with RetrySleep between attempts, logging
 * each failed attempt with the caller's context string.
 */
using System;
using System.Text;
using System.Threading;
using MelsaRia.Tools;
using System.Runtime.InteropServices;

namespace MelsaRia.LicenseManager
{
	/// <summary>
	/// The message is the license manager's own error text. The int constructor looks up the text
	/// for a given code, while the parameterless one asks LMGetLastError at the moment of
	/// construction, so it is created straight after the failing call.
	/// </summary>
	internal class AmpLMException : System.ApplicationException
	{
		// Exception
		internal AmpLMException( int err )
		 : base ( AmpLM.GetErrorText( err ) )
		{}

		// Exception
		internal AmpLMException() : base( AmpLM.GetErrorText() )
		{}
	}

	public static class AmpLM
	{
		// Local private variable
		private static bool Is64 = ( IntPtr.Size == 8 );

		// Common variables
		public const int Fail = 0;
		public const int Success = 1;

        /// <summary>
        /// Length limits for identifiers and buffers; MaxPathLength sets the buffer capacity that
        /// GetRoamFilename hands to the native side.
        /// </summary>
        internal const int MaxNicLength = 20;
        internal const int MaxDiskIdLength = 20;
        internal const int MaxPathLength = 255;
        internal const int MaxErrorTextLength = 255;

        // Retry variables
		private const int NumRetries = 10;
		private const int RetrySleep = 1000;

		#region Importable Array Functions
		////////////////////////////////////////////////////////////////////////
		// Importable Array Functions
		internal static int LMGetLastError()
		{
			// The same dispatch pattern is used by the wrappers that follow: both branches take
			// identical arguments and differ only in which binding receives them, so adding a
			// native function needs a matching member on both AmpLM64 and AmpLM32.
			if( Is64 )
			{
				return AmpLM64.LMGetLastError();
			}
			else
			{
				return AmpLM32.LMGetLastError();
			}
		}

		internal static int OpenLicenseFile( string filename, out IntPtr handle )
		{
			if( Is64 )
			{
				return AmpLM64.OpenLicenseFile( filename, out handle );
			}
			else
			{
				return AmpLM32.OpenLicenseFile( filename, out handle );
			}
		}

		internal static int OpenLicenseInRegistry(string fileName, out IntPtr licHandle) 
		{
			if( Is64 )
			{
				return AmpLM64.OpenLicenseInRegistry( fileName, out licHandle );
			}
			else
			{
				return AmpLM32.OpenLicenseInRegistry( fileName, out licHandle );
			}
		}

		internal static int CreateLicenseFile( string filename )
		{
			if( Is64 )
			{
				return AmpLM64.CreateLicenseFile( filename );
			}
			else
			{
				return AmpLM32.CreateLicenseFile( filename );
			}		
		}

		internal static int CloseLicense( IntPtr licHandle )
		{
			if( Is64 )
			{
				return AmpLM64.CloseLicense( licHandle ); 
			}
			else
			{
				return AmpLM32.CloseLicense( licHandle );
			}	
		}
		/// <summary>
		/// The ref overload lets the native side write back into the caller's handle variable; the
		/// by-value overload further down can only read it.
		/// </summary>
		internal static int CloseLicenseFile( ref IntPtr licHandle )
		{
			if( Is64 )
			{
				return AmpLM64.CloseLicenseFile( ref licHandle );
			}
			else
			{
				return AmpLM32.CloseLicenseFile( ref licHandle );
			}
		}

		internal static int DeleteLicenseFromRegistry( string fileName )
		{
			if( Is64 )
			{
				return AmpLM64.DeleteLicenseFromRegistry( fileName );
			}
			else
			{
				return AmpLM32.DeleteLicenseFromRegistry( fileName );
			}
		}

		/// <summary>
		/// data is passed by ref, so the native side can both read the caller's value and write a
		/// result back into the same variable.
		/// </summary>
		internal static int XferNumericData(IntPtr licHandle, uint mode, uint index, ref uint data) 
		{
			if( Is64 )
			{
				return AmpLM64.XferNumericData( licHandle, mode, index, ref data );
			}
			else
			{
				return AmpLM32.XferNumericData( licHandle, mode, index, ref data );
			}
		}

		/// <summary>
		/// The StringBuilder goes across as a writable buffer, so its capacity bounds how much text
		/// the native side can return.
		/// </summary>
		internal static int XferStringData(IntPtr licHandle, uint mode, uint index, StringBuilder data) 
		{
			if( Is64 )
			{
				return AmpLM64.XferStringData( licHandle, mode, index, data );
			}
			else
			{
				return AmpLM32.XferStringData( licHandle, mode, index, data );
			}
		}

		internal static int GetExpirationDate( IntPtr licHandle, out uint expDate)
		{
			if( Is64 )
			{
				return AmpLM64.GetExpirationDate( licHandle, out expDate );
			}
			else
			{
				return AmpLM32.GetExpirationDate( licHandle, out expDate );
			}
		}

		internal static int GetNicCompID( IntPtr data )
		{
			if( Is64 )
			{
				return AmpLM64.GetNicCompID( data );
			}
			else
			{
				return AmpLM32.GetNicCompID( data );
			}
		}

		internal static int GetDiskCompID( IntPtr data )
		{
			if( Is64 )
			{
				return AmpLM64.GetDiskCompID( data );
			}
			else
			{
				return AmpLM32.GetDiskCompID( data );
			}
		}

		internal static int zpp_valdate( IntPtr licHandle )
		{
			if( Is64 )
			{
				return AmpLM64.zpp_valdate( licHandle );
			}
			else
			{
				return AmpLM32.zpp_valdate( licHandle );
			}
		}

		internal static int zpp_expired( IntPtr licHandle )
		{
			if( Is64 )
			{
				return AmpLM64.zpp_expired( licHandle );
			}
			else
			{
				return AmpLM32.zpp_expired( licHandle );
			}
		}

		internal static int zpp_update( IntPtr licHandle, int flag )
		{
			if( Is64 )
			{
				return AmpLM64.zpp_update( licHandle, flag );
			}
			else
			{
				return AmpLM32.zpp_update( licHandle, flag );
			}
		}

		/// <summary>
		/// bitField is passed by value here, whereas zpp_bitset takes it by ref so that the changed
		/// bit field lands in the caller's variable.
		/// </summary>
		internal static int zpp_bittest( uint bitField, int bitNumber )
		{
			if( Is64 )
			{
				return AmpLM64.zpp_bittest( bitField, bitNumber );
			}
			else
			{
				return AmpLM32.zpp_bittest( bitField, bitNumber );
			}
		}

		/// <summary>
		/// Fills buffer with the text for number; the string overload further down supplies a
		/// 256-character buffer and ignores this status.
		/// </summary>
		internal static int GetErrorText( int number, StringBuilder buffer )
		{
			if( Is64 )
			{
				return AmpLM64.GetErrorText( number, buffer );
			}
			else
			{
				return AmpLM32.GetErrorText( number, buffer );
			}
		}

		internal static int IsServerLicense( IntPtr hLicenseFile )
		{
			if( Is64 )
			{
				return AmpLM64.IsServerLicense( hLicenseFile );
			}
			else
			{
				return AmpLM32.IsServerLicense( hLicenseFile );
			}
		}

		internal static int CloseLicenseUser( ref IntPtr hLicenseUser )
		{
			if( Is64 )
			{
				return AmpLM64.CloseLicenseUser( ref hLicenseUser );
			}
			else
			{
				return AmpLM32.CloseLicenseUser( ref hLicenseUser );
			}
		}

		internal static int IsUserLicenseActive( ref IntPtr hLicenseUser )
		{
			if( Is64 )
			{
				return AmpLM64.IsUserLicenseActive( ref hLicenseUser );
			}
			else
			{
				return AmpLM32.IsUserLicenseActive( ref hLicenseUser );
			}
		}

		internal static int OpenLicenseExOld(int nProductCode, LicenseType eType, int bIsTemporary, int bAllowVM, out IntPtr hLicenseFile, out IntPtr hLicenseUser)
		{
			if( Is64 )
			{
				return AmpLM64.OpenLicenseExOld( nProductCode, eType, bIsTemporary, bAllowVM, out hLicenseFile, out hLicenseUser );
			}
			else
			{
				return AmpLM32.OpenLicenseExOld( nProductCode, eType, bIsTemporary, bAllowVM, out hLicenseFile, out hLicenseUser );
			}
		}

		internal static int GetRoamingUserCounts(IntPtr hLicenseFile, int product, int bIsTemporary, out int nAvailable, out int nUsed)
        {
			if( Is64 )
			{
				return AmpLM64.GetRoamingUserCounts( hLicenseFile, product, bIsTemporary, out nAvailable, out nUsed );
			}
			else
			{
				return AmpLM32.GetRoamingUserCounts( hLicenseFile, product, bIsTemporary, out nAvailable, out nUsed );
			}	
        }

		internal static int CloseLicenseFile( IntPtr hLicenseFile )
		{
			if( Is64 )
			{
				return AmpLM64.CloseLicenseFile( hLicenseFile );
			}
			else
			{
				return AmpLM32.CloseLicenseFile( hLicenseFile );
			}
		}

		internal static int GetServerPath(StringBuilder serverPath )
		{
			if( Is64 )
			{
				return AmpLM64.GetServerPath( serverPath );
			}
			else
			{
				return AmpLM32.GetServerPath( serverPath );
			}
		}

		internal static int GetServerPath2(StringBuilder serverPath )
		{
			if( Is64 )
			{
				return AmpLM64.GetServerPath2( serverPath );
			}
			else
			{
				return AmpLM32.GetServerPath2( serverPath );
			}
		}

		internal static int SetServerPath(string serverPath )
		{
			if( Is64 )
			{
				return AmpLM64.SetServerPath( serverPath );
			}
			else
			{
				return AmpLM32.SetServerPath( serverPath );
			}
		}

		internal static int SetServerPath2(string serverPath )
		{
			if( Is64 )
			{
				return AmpLM64.SetServerPath2( serverPath );
			}
			else
			{
				return AmpLM32.SetServerPath2( serverPath );
			}
		}

		internal static int CopyLicenseToFile(IntPtr hLicenseFile, string filename )
		{
			if( Is64 )
			{
				return AmpLM64.CopyLicenseToFile( hLicenseFile, filename ); 
			}
			else
			{
				return AmpLM32.CopyLicenseToFile( hLicenseFile, filename );
			}
		}

		internal static int ValidateMachine( IntPtr hLicenseFile, int nAllowVM )
		{
			if( Is64 )
			{
				return AmpLM64.ValidateMachine( hLicenseFile, nAllowVM );
			}
			else
			{
				return AmpLM32.ValidateMachine( hLicenseFile, nAllowVM );
			}
		}

		internal static int SetExpirationDate(IntPtr hLicenseFile, int month_hours, int day_minutes, int year_secs )
		{
			if( Is64 )
			{
				return AmpLM64.SetExpirationDate( hLicenseFile, month_hours, day_minutes, year_secs );
			}
			else
			{
				return AmpLM32.SetExpirationDate( hLicenseFile, month_hours, day_minutes, year_secs );
			}
		}

		internal static int IsUNCRequired(IntPtr hLicenseFile)
		{
			if( Is64 )
			{
				return AmpLM64.IsUNCRequired( hLicenseFile);
			}
			else
			{
				return AmpLM32.IsUNCRequired( hLicenseFile);
			}
		}

		internal static int GetVersion( StringBuilder version )
		{
			if( Is64 )
			{
				return AmpLM64.GetVersion( version );
			}
			else
			{
				return AmpLM32.GetVersion( version );
			}
		}

		internal static int IsRoamingLicense( IntPtr hLicenseFile )
		{
			if( Is64 )
			{
				return AmpLM64.IsRoamingLicense( hLicenseFile );
			}
			else
			{
				return AmpLM32.IsRoamingLicense( hLicenseFile );
			}
		}

		internal static int ValidateExpirationDate( IntPtr hLicenseFile )
		{
			if( Is64 )
			{
				return AmpLM64.ValidateExpirationDate( hLicenseFile );
			}
			else
			{
				return AmpLM32.ValidateExpirationDate( hLicenseFile );
			}
		}

		internal static int zpp_bitset( ref uint bit_field, int bit_number )
		{
			if( Is64 )
			{
				return AmpLM64.zpp_bitset( ref bit_field, bit_number );
			}
			else
			{
				return AmpLM32.zpp_bitset( ref bit_field, bit_number );
			}	
		}
		
		internal static int SetDirDateTime(IntPtr hLicenseFile, int year, int month, int day, int hour, int min, int sec)
		{
			if( Is64 )
			{
				return AmpLM64.SetDirDateTime( hLicenseFile, year, month, day, hour, min, sec );
			}
			else
			{
				return AmpLM32.SetDirDateTime( hLicenseFile, year, month, day, hour, min, sec );
			}	
		}

		/// <summary>
		/// Returns the directory timestamp as six separate ints; GetDirDateTime below assembles
		/// them into a DateTime.
		/// </summary>
		internal static int GetDirDateTime2(IntPtr hLicenseFile, out int year, out int month, out int day, out int hour, out int min, out int sec)
		{
			if( Is64 )
			{
				return AmpLM64.GetDirDateTime2( hLicenseFile, out year, out month, out day, out hour, out min, out sec );
			}
			else
			{
				return AmpLM32.GetDirDateTime2( hLicenseFile, out year, out month, out day, out hour, out min, out sec );
			}	
		}

		internal static int ValidateDirectoryDate( IntPtr hLicenseFile)
		{
			if( Is64 )
			{
				return AmpLM64.ValidateDirectoryDate( hLicenseFile );
			}
			else
			{
				return AmpLM32.ValidateDirectoryDate( hLicenseFile );
			}
		}

		internal static int OpenLicenseInRegistryEx(int nProductCode, int bIsTemporary, out IntPtr hLicenseFile)
		{
			if( Is64 )
			{
				return AmpLM64.OpenLicenseInRegistryEx( nProductCode, bIsTemporary, out hLicenseFile );
			}
			else
			{
				return AmpLM32.OpenLicenseInRegistryEx( nProductCode, bIsTemporary, out hLicenseFile );
			}	
		}

		internal static int GetRoamFilename( StringBuilder sbFullPath, int nTemporary, string strServerPath, int nProductCode)
		{
			if( Is64 )
			{
				return AmpLM64.GetRoamFilename( sbFullPath, nTemporary, strServerPath, nProductCode );
			}
			else
			{
				return AmpLM32.GetRoamFilename( sbFullPath, nTemporary, strServerPath, nProductCode );
			}	
		}

		internal static int IsLSLicense( IntPtr hLicenseFile)
		{
			if( Is64 )
			{
				return AmpLM64.IsLSLicense( hLicenseFile );
			}
			else
			{
				return AmpLM32.IsLSLicense( hLicenseFile );
			}
		}

		internal static int IsLSVirtualAllowed( IntPtr hLicenseFile )
		{
			if( Is64 )
			{
				return AmpLM64.IsLSVirtualAllowed( hLicenseFile );
			}
			else
			{
				return AmpLM32.IsLSVirtualAllowed( hLicenseFile );
			}
		}

		internal static int LMIsVirtualMachine()
		{
			if( Is64 )
			{
				return AmpLM64.LMIsVirtualMachine();
			}
			else
			{
				return AmpLM32.LMIsVirtualMachine();
			}
		}

		internal static int GetLastUsedDateTime(IntPtr hLicenseFile, out int year, out int month, out int day, out int hour, out int min, out int sec)
		{
			if( Is64 )
			{
				return AmpLM64.GetLastUsedDateTime( hLicenseFile, out year, out month, out day, out hour, out min, out sec );
			}
			else
			{
				return AmpLM32.GetLastUsedDateTime( hLicenseFile, out year, out month, out day, out hour, out min, out sec );
			}	
		}

		internal static int GetExpirationDate2(IntPtr hLicenseFile, out int year, out int month, out int day)
		{
			if( Is64 )
			{
				return AmpLM64.GetExpirationDate2( hLicenseFile, out year, out month, out day );
			}
			else
			{
				return AmpLM32.GetExpirationDate2( hLicenseFile, out year, out month, out day );
			}	
		}

		/// <summary>
		/// Reached through OpenLicenseEx, which adds the special handling of code 1014 before
		/// returning the status.
		/// </summary>
		internal static int OpenLicenseExPrivate(LMOpenOptions options, out IntPtr hLicenseFile, out IntPtr hLicenseUser)
		{
			if( Is64 )
			{
				return AmpLM64.OpenLicenseExPrivate( options, out hLicenseFile, out hLicenseUser );
			}
			else
			{
				return AmpLM32.OpenLicenseExPrivate( options, out hLicenseFile, out hLicenseUser );
			}	
		}

		internal static int InitOpenOptions( out LMOpenOptions options)
		{
			if( Is64 )
			{
				return AmpLM64.InitOpenOptions( out options );
			}
			else
			{
				return AmpLM32.InitOpenOptions( out options );
			}	
		}

        /// <summary>
        /// Public, unlike the other wrappers, so it is callable from outside this assembly.
        /// </summary>
        public static int AMPSQL_IsEnabled()
        {
            if (Is64)
            {
                return AmpLM64.AMPSQL_IsEnabled();
            }
            else
            {
                return AmpLM32.AMPSQL_IsEnabled();
            }	
        }

		internal static int LicServer_IsLicenseServer()
		{
			if( Is64 )
			{
				return AmpLM64.LicServer_IsLicenseServer();
			}
			else
			{
				return AmpLM32.LicServer_IsLicenseServer();
			}	
		}

		internal static int LicServer_GetNumUsersAllowed()
		{
			if( Is64 )
			{
				return AmpLM64.LicServer_GetNumUsersAllowed();
			}
			else
			{
				return AmpLM32.LicServer_GetNumUsersAllowed();
			}
		}

		internal static int SetServerPathForAdmin( string serverPath )
		{
			if( Is64 )
			{
				return AmpLM64.SetServerPathForAdmin( serverPath );
			}
			else
			{
				return AmpLM32.SetServerPathForAdmin( serverPath );
			}		
		}

		internal static int LMGetLicMgrLastModified( out int YYYYMMDD, out int HHMM )
		{
			if( Is64 )
			{
				return AmpLM64.LMGetLicMgrLastModified( out YYYYMMDD, out HHMM );
			}
			else
			{
				return AmpLM32.LMGetLicMgrLastModified( out YYYYMMDD, out HHMM );
			}		
		}

		internal static void LicServer_Reset()
		{
			if( Is64 )
			{
				AmpLM64.LicServer_Reset();
			}
			else
			{
				AmpLM32.LicServer_Reset();
			}		
		}

		internal static bool IsRoamable(Product nProduct)
        {
            // Product is cast to its int value for the native call. Any nonzero result counts as
            // roamable, so both 1 and -1 give true.
            int rv = 0;

            if (Is64)
            {
                rv = AmpLM64.IsRoamable((int)nProduct);
            }
            else
            {
                rv = AmpLM32.IsRoamable((int)nProduct);
            }

            return rv != 0;
        }

		internal static uint AMP_Features(Product nProduct)
        {
            // The native bit field is returned unchanged; no bit is interpreted here.
            uint rv = 0;

            if (Is64)
            {
                rv = AmpLM64.AMP_Features((int)nProduct);
            }
            else
            {
                rv = AmpLM32.AMP_Features((int)nProduct);
            }

            return rv;
        }

		internal static string AMP_Customer(Product nProduct)
        {
            // The native side returns a pointer to an ANSI string. PtrToStringAnsi copies it into
            // a managed string and yields null for a zero pointer; this method does not free the
            // native memory.
            IntPtr sPtr = IntPtr.Zero;

            if (Is64)
            {
                sPtr = AmpLM64.AMP_Customer((int)nProduct);
            }
            else
            {
                sPtr = AmpLM32.AMP_Customer((int)nProduct);
            }

            return Marshal.PtrToStringAnsi(sPtr);
        }

		///////////////////////////////////////////////////////////////////////////
		// Overloaded functions
		internal static DateTime GetDirDateTime( IntPtr hLicenseFile )
		{
			// On a non-Success return, the default DateTime (DateTime.MinValue) comes back instead
			// of an exception. On Success, an out-of-range part such as month 0 makes the DateTime
			// constructor throw ArgumentOutOfRangeException.
			DateTime rv = new DateTime();
			int nYear, nMonth, nDay, nHour, nMin, nSec;
			int retval = GetDirDateTime2(hLicenseFile, out nYear, out nMonth, out nDay, out nHour, out nMin, out nSec);
			if( retval == Success)
			{
				rv = new DateTime( nYear, nMonth, nDay, nHour, nMin, nSec );
			}

			return rv;
		}

		internal static int SetDirDateTime(IntPtr hLicenseFile, DateTime dt)
		{
			// Seconds are the finest unit passed, so dt's milliseconds are dropped. dt.Kind is not
			// passed either, so a local and a UTC value with the same fields write the same time.
			return SetDirDateTime(hLicenseFile, dt.Year, dt.Month, dt.Day, dt.Hour, dt.Minute, dt.Second );
		}

		internal static string GetErrorText( int error )
		{
			// Capacity of 256 characters for the native text. The native status is not checked, so
			// the result is whatever the native side left in the buffer.
			StringBuilder sbErr = new StringBuilder(256);
			GetErrorText(error, sbErr);
			return sbErr.ToString();
		}

		internal static string GetErrorText()
		{
			// Reads the last error code and translates it in one step; AmpLMException's
			// parameterless constructor depends on this.
			return GetErrorText(LMGetLastError());
		}

		internal static string GetVersion()
		{
			// GetVersion requires a 128 size buffer.
			StringBuilder sbVersion = new StringBuilder(128);
			// A failure throws AmpLMException, whose message is built from LMGetLastError right
			// away.
			if (GetVersion(sbVersion) != Success)
				throw new AmpLMException();
			return sbVersion.ToString();
		}

		internal static string GetServerPath()
		{
			StringBuilder sbServerPath = new StringBuilder(256);
			// Same throw-on-failure pattern as GetVersion, with a 256-character buffer.
			if (GetServerPath(sbServerPath) !=Success)
				throw new AmpLMException();
			return sbServerPath.ToString();
		}

		internal static string GetServerPath(bool bTrimLastSlash)
		{
			string s = GetServerPath();
			// Only one trailing backslash is removed. For example, X:\lic\ becomes X:\lic, while a
			// path ending in two backslashes keeps one.
			if (s.EndsWith(@"\"))
				s = s.Remove(s.Length-1);
			return s;
		}

		internal static string GetServerPath2()
		{
			StringBuilder sbServerPath = new StringBuilder(256);
			// Same as GetServerPath but reads the second server path through GetServerPath2.
			if (GetServerPath2(sbServerPath) !=Success)
				throw new AmpLMException();
			return sbServerPath.ToString();
		}

		internal static string GetServerPath2(bool bTrimLastSlash)
		{
			string s = GetServerPath2();
			if (s.EndsWith(@"\"))
				s = s.Remove(s.Length-1);
			return s;
		}

		internal static IntPtr OpenLicenseInRegistryEx(int nProductCode, bool bTemporary)
		{
			IntPtr handle = IntPtr.Zero;
			// Convert.ToInt32 maps true to 1 and false to 0, the int flag form the native binding
			// takes. A failed open throws instead of returning IntPtr.Zero.
			int iTemporary = Convert.ToInt32(bTemporary);
			if (OpenLicenseInRegistryEx(nProductCode, iTemporary, out handle) != Success)
				throw new AmpLMException();
			return handle;
		}

		internal static int OpenLicenseEx(LMOpenOptions options, out IntPtr hLicenseFile, out IntPtr hLicenseUser)
		{
			hLicenseFile = IntPtr.Zero;
			hLicenseUser = IntPtr.Zero;
			// Code 1014 becomes a System.Exception with a registry-access message. Every other
			// code, including Fail and the retry code 18, is returned for the caller to inspect.
			int rc = OpenLicenseExPrivate( options, out hLicenseFile, out hLicenseUser );
			if( rc == 1014 )
				throw new System.Exception("Cannot open the license.  The user probably does not have propper access to the registry.");
			return rc;
		}

		internal static string GetRoamFilename( string strServerPath, bool bTemporary, int nProductCode)
		{
			StringBuilder sb = new StringBuilder(MaxPathLength);
			int nTemporary = Convert.ToInt32(bTemporary);
			// The bool is converted to 0 or 1 the same way as in OpenLicenseInRegistryEx; a
			// failure throws rather than returning a partial path.
			if (GetRoamFilename( sb, nTemporary, strServerPath, nProductCode)!=Success)
				throw new AmpLMException();
			return sb.ToString();
		}

		internal static DateTime GetLastUsedDateTime( IntPtr hLicenseFile)
		{
			int year, month, day, hour, min, sec;
			if(GetLastUsedDateTime(hLicenseFile, out year, out month, out day, out hour, out min, out sec )!=Success)
				throw new AmpLMException();

			// The native status is checked first; on Success, invalid parts still make the
			// DateTime constructor throw ArgumentOutOfRangeException.
			return new DateTime( year, month, day, hour, min, sec );
		}

		internal static DateTime GetExpirationDate( IntPtr hLicenseFile )
		{
			int year, month, day;
			if(GetExpirationDate2(hLicenseFile, out year, out month, out day )!=Success)
				throw new AmpLMException();

			// Only year, month and day come from the native call, so the time of day in the result
			// is midnight.
			return new DateTime(year, month, day );
		}

		///////////////////////////////////////////////////////////////////
		// Retry logic for functions that may be affected by network issues
		///////////////////////////////////////////////////////////////////
		private static bool IsRetryError( int rc )
		{
			bool RetryError = false;

			// Only code 18 counts as transient. Any other failure ends the loops that consult this
			// check at once.
			if( rc == 18 )
			{
				RetryError = true;
			}

			return RetryError;
		}

		private static void SleepForRetry()
		{
			// Blocks the calling thread for RetrySleep milliseconds, with no way to cancel the
			// wait.
			Thread.Sleep(RetrySleep);
		}

		internal static int OpenLicenseFileRetry( string filename, out IntPtr handle, string sContext )
		{
			int nrc = Success;
			handle = IntPtr.Zero;
			// Trace: if the open returns 18 three times and then Success, three warnings are
			// logged, numbered Attempt 1 of 10 through Attempt 3 of 10, about three seconds pass,
			// and Success is returned. Ten straight 18s return 18.
			for( int i=0; i<NumRetries; i++ )
			{
				nrc = OpenLicenseFile( filename, out handle );
				// handle is overwritten on every attempt, so the value seen with the returned code
				// comes from the last call.
				if( nrc == Success || IsRetryError( nrc ) == false )
				{
					break;
				}
				else
				{
					axLogging.LogWarningMessage( string.Format( "{0}. Open License File. Attempt {1} of {2}.", sContext, i+1, NumRetries ) );
					SleepForRetry();
				}
			}
			return nrc;
		}

		internal static int CloseLicenseFile(ref IntPtr licHandle, string sContext )
		{
			int nrc = Success;
			for( int i=0; i<NumRetries; i++ )
			{
				// Goes through CloseLicense and retries on any non-Success code, not only 18. A
				// permanent failure therefore uses all ten attempts and about ten seconds of
				// sleeping.
				nrc = CloseLicense(licHandle);
				if( nrc == Success )
				{
					break;
				}
				else
				{
					axLogging.LogWarningMessage( string.Format( "{0}. Close License File. Attempt {1} of {2}.", sContext, i+1, NumRetries ) );
					SleepForRetry();
				}
			}

			if( nrc == Success )
			{
				// The caller's handle is cleared only after a successful close; after a failure it
				// keeps its value, so the still-open handle remains visible to the caller.
				licHandle = IntPtr.Zero;
			}

			return nrc;
		}

		internal static int CopyLicenseToFileRetry(IntPtr hLicenseFile, string filename, string sContext )
		{
			int nrc = AmpLM.Success;
			for( int i=0; i<NumRetries; i++ )
			{
				// Like the close loop, this retries every non-Success code instead of consulting
				// IsRetryError.
				nrc = CopyLicenseToFile( hLicenseFile, filename );
				if( nrc == Success )
				{
					break;
				}
				else
				{
					axLogging.LogWarningMessage( string.Format( "{0}. Copy License to File. Attempt {1} of {2}.", sContext, i+1, NumRetries ) );
					SleepForRetry();
				}
			}
			return nrc;
		}
		
		internal static int SetExpirationDateRetry(IntPtr hLicenseFile, int month_hours, int day_minutes, int year_secs, string sContext )
		{
			int nrc = Success;
			for( int i=0; i<NumRetries; i++ )
			{
				// Breaks on Success or on any code other than 18; only the transient code earns
				// another attempt.
				nrc = SetExpirationDate(hLicenseFile, month_hours, day_minutes, year_secs );
				if( nrc == Success || IsRetryError( nrc ) == false )
				{
					break;
				}
				else
				{
					axLogging.LogWarningMessage( string.Format( "{0}. Set Expiration Date. Attempt {1} of {2}.", sContext, i+1, NumRetries ) );
					SleepForRetry();
				}
			}
			return nrc;
		}

		internal static int XferStringDataRetry(IntPtr licHandle, uint mode, uint index, StringBuilder data, string sContext )
		{
			int nrc = Success;
			for( int i=0; i<NumRetries; i++ )
			{
				// The same StringBuilder is handed to every attempt, so each attempt works on the
				// buffer as the previous attempt left it.
				nrc = XferStringData(licHandle, mode, index, data );
				if( nrc == Success || IsRetryError( nrc ) == false )
				{
					break;
				}
				else
				{
					axLogging.LogWarningMessage( string.Format( "{0}. Xfer String Data. Attempt {1} of {2}.", sContext, i+1, NumRetries ) );
					SleepForRetry();
				}
			}
			return nrc;
		}

		internal static int SetDirDateTimeRetry(IntPtr hLicenseFile, DateTime dt, string sContext )
		{
			int nrc = Success;
			for( int i=0; i<NumRetries; i++ )
			{
				// Each attempt goes through the DateTime overload, which splits dt down to whole
				// seconds again before the native call.
				nrc = SetDirDateTime(hLicenseFile, dt );
				if( nrc == Success || IsRetryError( nrc ) == false )
				{
					break;
				}
				else
				{
					axLogging.LogWarningMessage( string.Format( "{0}. Set Dir Date Time. Attempt {1} of {2}.", sContext, i+1, NumRetries ) );
					SleepForRetry();
				}
			}
			return nrc;
		}

		internal static int XferNumericDataRetry(IntPtr licHandle, uint mode, uint index, ref uint data, string sContext )
		{
			int nrc = Success;
			for( int i=0; i<NumRetries; i++ )
			{
				// The same data variable is passed by ref on every attempt, so whatever it holds
				// after one attempt is what the next attempt receives.
				nrc = XferNumericData(licHandle, mode, index, ref data );
				if( nrc == Success || IsRetryError( nrc ) == false )
				{
					break;
				}
				else
				{
					axLogging.LogWarningMessage( string.Format( "{0}. Xfer Numeric Data. Attempt {1} of {2}.", sContext, i+1, NumRetries ) );
					SleepForRetry();
				}
			}
			return nrc;
		}
        #endregion

		#region "AMPWEB methods"
		// AMPWEB support methods

		/// <summary>
		/// Returns true if AMPWEB_Features is licensed local/network
		/// </summary>
		internal static bool AMPWEB_IsEnabled()
		{
			// Returns the binding's bool directly, unlike IsRoamable, which converts an int
			// status.
			if( Is64 )
			{
				return AmpLM64.AMPWEB_IsEnabled();
			}
			else
			{
				return AmpLM32.AMPWEB_IsEnabled();
			}			
		}

		/// <summary>
		/// Returns true if AMPWEB_Features is licensed client/server (internet)
		/// </summary>
		internal static bool AMPWEB_CAR()
		{
			if( Is64 )
			{
				return AmpLM64.AMPWEB_CAR();
			}
			else
			{
				return AmpLM32.AMPWEB_CAR();
			}
		}
        
		/// <summary>
		/// Returns the unsigned integer containing the AMPWEB_Features bit pattern
		/// </summary>
		internal static uint AMPWEB_Features()
		{
			if( Is64 )
			{
				return AmpLM64.AMPWEB_Features();
			}
			else
			{
				return AmpLM32.AMPWEB_Features();
			}
		}

		internal static void AMPWEB_Reset()
		{
			if( Is64 )
			{
				// No status is returned, so nothing here can report a failed reset.
				AmpLM64.AMPWEB_Reset();
			}
			else
			{
				AmpLM32.AMPWEB_Reset();
			}
		}
        
		#endregion

		#region "Version 5.1.0 additions"

		internal static int AmpLMAuthorization( IntPtr hLicenseFile, out AmpLMAuthorization Auth )
		{
			if( Is64 )
			{
				// Auth is filled through an out struct; the int status tells whether its contents
				// came from a successful call.
				return AmpLM64.AmpLMAuthorization( hLicenseFile, out Auth );
			}
			else
			{
				return AmpLM32.AmpLMAuthorization( hLicenseFile, out Auth );
			}
		}

        internal static bool IsTransferLicense( IntPtr hLicenseFile )
        {
		  	if( Is64 )
		  	{
				return AmpLM64.IsTransferLicense( hLicenseFile );
		  	}
		  	else
		  	{
				return AmpLM32.IsTransferLicense( hLicenseFile );
		  	}
        }

        internal static bool IsInternalTemporary( IntPtr hLicenseFile )
        {
		  	if( Is64 )
		  	{
				return AmpLM64.IsInternalTemporary( hLicenseFile );
		  	}
		  	else
		  	{
				return AmpLM32.IsInternalTemporary( hLicenseFile );
		  	}
        }

		/// <summary>
		/// This will determine the number of suspected users that are stale.
		/// </summary>
		internal static int GetStaleRoamingUserCount( int product, bool bIsTemporary, bool bPrimaryServer, out int nStaleCount )
		{
			// Unlike GetRoamingUserCounts, this takes no license handle and passes its flags as
			// bools rather than 0/1 ints.
			if( Is64 )
			{
				return AmpLM64.GetStaleRoamingUserCount( product, bIsTemporary, bPrimaryServer, out nStaleCount );
			}
			else
			{
				return AmpLM32.GetStaleRoamingUserCount( product, bIsTemporary, bPrimaryServer, out nStaleCount );
			}
		}		

		#endregion
	}
}
