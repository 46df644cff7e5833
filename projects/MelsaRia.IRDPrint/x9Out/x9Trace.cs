/*
 * Forwards trace text to a native tracing DLL, choosing the 32-bit or 64-bit import by process
 * pointer size. Each static Write or WriteLine method first makes sure the shared implementation
 * exists, then passes its string. WriteLine appends a newline to the string.
 */
using System;
using System.Diagnostics;
using System.Runtime.InteropServices;

namespace MelsaRia.IRDPrint.x9Out
{
    public class x9Trace
    {
        static x9Trace_IF m_if;
        static object s_lock = new object(); 

        /// <summary>
        /// Creation is locked and checked for null, so concurrent first calls build only one
        /// implementation. Later calls still take the lock but skip creation.
        /// </summary>
        static void Setup()
        {
            lock (s_lock) 
            {
                if (m_if == null)
                {
                    Trace.WriteLine("Setup - 1");
                    // IntPtr.Size is 8 in a 64-bit process, which selects x9Trace64.dll; any other
                    // size uses x9Trace.dll.
                    m_if = (IntPtr.Size != 8) ? (x9Trace_IF)new x9Trace_32() : new x9Trace_64();
                    Trace.WriteLine("Setup - " + x9Folder.CurrentDirectory);
                }
            }
        }

        public static void Write(string s)
        {
            Setup();
            if (m_if == null) return;
            m_if.Log(s);
        }
        public static void Write(object obj)
        {
            Setup();
            if (m_if == null) return;
            m_if.Log(obj.ToString());
        }
        public static void WriteLine(string s)
        {
            Setup();
            if (m_if == null) return;
            m_if.Log(s + "\n");
        }
        public static void WriteLine(Exception ex)
        {
            Setup();
            if (m_if == null) return;
            // The message and the stack trace go out as two separate native calls, each ending in
            // a newline.
            m_if.Log(ex.Message + "\n");
            m_if.Log(ex.StackTrace.ToString() + "\n");
        }
        public static void WriteLine(object obj)
        {
            Setup();
            if (m_if == null) return;
            m_if.Log(obj.ToString() + "\n");
        }
    }

    public class x9Trace_32 : x9Trace_IF
    {
        object m_lock;
        /// <summary>
        /// The 32-bit import states the StdCall convention explicitly; the 64-bit import leaves the
        /// default.
        /// </summary>
        [DllImport("x9Trace.dll", CharSet = CharSet.Unicode, CallingConvention = CallingConvention.StdCall)]
        static extern void x9Trace(string s);

        public x9Trace_32() { m_lock = new object(); }

        public void Log(string s)
        {
            x9Trace(s);
        }
    }

    public class x9Trace_64 : x9Trace_IF
    {
        object m_lock;
        [DllImport("x9Trace64.dll", CharSet = CharSet.Unicode)]
        static extern void x9Trace(string s);

        public x9Trace_64() { m_lock = new object(); }

        public void Log(string s)
        {
            x9Trace(s);
        }
    }
}
