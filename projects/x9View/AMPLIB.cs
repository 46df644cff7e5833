// Added for x9View: the imaging engine's item popup as the panels call it. ApiOpen asks the engine
// (AMPLIB64.DLL) for its licence; only a licensed engine gives the popup, which shows the item's
// front image beside the panel. The unlicensed engine's code (ampERR_SECLICREQUIRED, 107) leaves the
// popup closed.
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace x9View
{
    public static class AMPLIB
    {
        [DllImport("AMPLIB64.DLL", EntryPoint = "ampGetLicenseInfo", ExactSpelling = true)]
        private static extern int ampGetLicenseInfo(ref int expDate, [In, Out] int[] licData);

        private const int NOT_OPEN = -1;
        private static int s_status = NOT_OPEN;
        private static Form s_popup;

        public static int ApiOpen(IntPtr parent)
        {
            int expDate = 0;
            s_status = ampGetLicenseInfo(ref expDate, new int[32]);
            return s_status;
        }

        public static void ApiClose()
        {
            ClosePopup();
            s_status = NOT_OPEN;
        }

        public static bool IsPopupVisible => s_popup != null && s_popup.Visible;

        public static void ShowPopup(IntPtr parent, x9Item item)
        {
            if (s_status != 0)
                return;
            if (s_popup == null)
            {
                s_popup = new Form { Text = "Item", Size = new Size(640, 320), ShowInTaskbar = false };
                s_popup.Controls.Add(new PictureBox { Dock = DockStyle.Fill, SizeMode = PictureBoxSizeMode.Zoom });
                s_popup.FormClosed += (s, e) => s_popup = null;
            }
            PictureBox box = (PictureBox)s_popup.Controls[0];
            WorkImage front = item.Front(0);
            box.Image = front != null ? new Bitmap(front.Image) : null;
            front?.Dispose();
            s_popup.Text = item.ToString();
            if (!s_popup.Visible)
                s_popup.Show(Control.FromHandle(parent));
        }

        public static void ClosePopup()
        {
            s_popup?.Close();
            s_popup = null;
        }
    }
}
