/*
 * Subclasses the native window returned by a message sent to an AnalyzeLog control, and passes
 * right-button releases with their coordinates to that control's OnColumnClick.
 */
using System;
using System.Windows.Forms;
using System.Runtime.InteropServices;

namespace x9View
{
    class HeaderControl : NativeWindow
    {
        private AnalyzeLog analyzeLog;

        public HeaderControl(AnalyzeLog lv)
        {
            analyzeLog = lv;
            IntPtr hHeader = SendMessage(lv.Handle, 4127, IntPtr.Zero, IntPtr.Zero);
            // Once the handle is assigned, every message to that window passes through WndProc
            // below.
            this.AssignHandle(hHeader);
        }

        [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
        static extern IntPtr SendMessage(IntPtr hwnd, int msg,
            IntPtr wParam, IntPtr lParam);

        private const int WM_LBUTTONUP = 0x0202;
        private const int WM_RBUTTONUP = 0x0205;

        protected override void WndProc(ref Message m)
        {
            // Default handling runs first, so the click is forwarded only after the window has
            // processed the release.
            base.WndProc(ref m);
            int X; int Y;
            switch (m.Msg)
            {
                case WM_LBUTTONUP:
                    {
                        int xy = (int)m.LParam;
                        break;
                    }
                case WM_RBUTTONUP:
                    {
                        // Catch right clicks.
                        int xy = (int)m.LParam;
                        // The low 16 bits hold X and the high bits hold Y, so an LParam of
                        // 0x00140032 gives X = 50 and Y = 20.
                        X = xy & 0xFFFF;
                        Y = xy >> 16;
                        analyzeLog.OnColumnClick(MouseButtons.Right, X, Y);
                        break;
                    }
            }
        }

    }
}
