/*
 * Static front over a native licensing and image library that picks a 32- or 64-bit binding once,
 * in the static constructor, and forwards every call to it. The binding is initialized before any
 * member can run, and all callers share that one instance, which Get also hands out.
 */
using System;

namespace MelsaRia.IRDPrint.x9Out
{
    public class AMPLIB
    {
        private static AMPLIB_IF m_if;

        static AMPLIB()
        {
            // IntPtr.Size is 8 in a 64-bit process; any other size, such as 4, picks the 32-bit
            // binding.
            m_if = System.IntPtr.Size != 8 ? (AMPLIB_IF)(new AMPLIB_32()) : (AMPLIB_IF)(new AMPLIB_64());
            m_if.Initialize();
        }

        public static int RefreshLicense(string primaryFolder, string secondaryFolder)
        {
            return m_if.RefreshLicense(primaryFolder, secondaryFolder);
        }

        public static AMPLIB_IF Get()
        {
            return m_if;
        }

        public static bool IsAuthorized(int feature)
        {
            int lastErr = -1;
            // feature indexes this 32-slot array, so values outside 0–31 throw
            // IndexOutOfRangeException.
            Int32[] authList = new Int32[32];
            // The list is read only when the call returns zero; any other result counts as not
            // authorized.
            if (m_if.AmpGetLicenseInfo(ref lastErr, authList) == 0)
            {
                // Only a value of exactly 1 counts as authorized.
                if (authList[feature] == 1)
                    return true;
                else
                    return false;
            }
            else
                return false;
        }

        public static string LicenseMessage
        {
            get
            {
                LicenseAvailability avail;
                // The availability detail is discarded, and only the message string is returned.
                return (m_if.AmpGetLicenseAvailability(out avail));
            }
        }

        public static int AmpGetImageBlock(IntPtr workImage, int dx, int dy, int x, int y, IntPtr buf)
        {
            return m_if.AmpGetImageBlock(workImage, dx, dy, x, y, buf);
        }

        public static void FreeImage(IntPtr workImage)
        {
            // A zero handle is skipped rather than passed to the native free call.
            if (workImage != IntPtr.Zero)
            {
                m_if.AmpFreeImage(workImage);
            }
        }
    }
}
