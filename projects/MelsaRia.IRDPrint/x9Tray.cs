/*
 * Names a printer paper tray by its display text and paper-source ID; Default is one shared
 * instance set to automatic tray selection.
 */
namespace MelsaRia.IRDPrint
{
    public class x9Tray
    {
        private static x9Tray s_default;

        public static x9Tray Default { get { return s_default; } }

        private string m_description;
        private PaperSource m_id;

        public string Description => m_description;

        public PaperSource ID => m_id;

        /// <summary>
        /// Runs once per process, before Default is first read, so every caller gets the same
        /// instance.
        /// </summary>
        static x9Tray()
        {
            // sets default printer tray to 'Auto select'
            s_default = new x9Tray("Default", PaperSource.DMBIN_AUTO);
        }

        public x9Tray(string description, PaperSource id)
        {
            m_description = description;
            m_id = id;
        }
    }
}
