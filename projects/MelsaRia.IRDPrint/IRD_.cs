/*
 * Keeps print settings for each destination and loads and saves them as one shared JSON-backed
 * object. IRD_SETTINGS holds the tray choices, flags and front and back offset and scale values
 * for one destination. Settings keeps these in a dictionary keyed by destination name, along with
 * the working directory, routing number and image resolution. Settings.Default loads the object
 * from ampIRD.json on first use and falls back to fresh defaults if loading fails. Save writes the
 * object back to the same file.
 */
using System;
using System.Drawing.Imaging;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace MelsaRia.IRDPrint
{
    using Newtonsoft.Json;
    using System.IO;
    using System.Windows.Forms;

    public class IRD_SETTINGS
    {
        public string MainPaperTray
        {
            get;
            set;
        }

        public bool GenerateSeparators
        {
            get;
            set;
        }

        public string SeparatorPaperTray
        {
            get;
            set;
        }

        public int nUp
        {
            get;
            set;
        }

        public bool ReverseFrontAndBack
        {
            get;
            set;
        }

        public bool QualifiedReturn
        {
            get;
            set;
        }

        public Formatters.PaperType QualifiedPaperType
        {
            get;
            set;
        }

        public bool VOID
        {
            get;
            set;
        }

        public float Front_XOffset
        {
            get;
            set;
        }

        public float Front_XScale
        {
            get;
            set;
        }

        public float Front_YOffset
        {
            get;
            set;
        }

        public float Front_YScale
        {
            get;
            set;
        }

        public float Back_XOffset
        {
            get;
            set;
        }

        public float Back_XScale
        {
            get;
            set;
        }

        public float Back_YOffset
        {
            get;
            set;
        }

        public float Back_YScale
        {
            get;
            set;
        }

        public string PrinterName
        {
            get;
            set;
        }

        public bool AutoCleanUp
        {
            get;
            set;
        }

        /// <summary>
        /// Json.NET builds each entry through this constructor and then applies the file's values,
        /// so any property missing from the JSON keeps the default set here.
        /// </summary>
        public IRD_SETTINGS()
        {
            MainPaperTray = x9Tray.Default.Description;
            GenerateSeparators = false;
            SeparatorPaperTray = x9Tray.Default.Description;
            nUp = 3;
            ReverseFrontAndBack = false;
            QualifiedReturn = false;
            QualifiedPaperType = Formatters.PaperType.Statement;
            VOID = false;
            PrinterName = "<Default Printer>";
            Front_XOffset = 0.0f;
            Front_XScale = 1.0f;
            Front_YOffset = 0.0f;
            Front_YScale = 1.0f;
            Back_XOffset = 0.0f;
            Back_XScale = 1.0f;
            Back_YOffset = 0.0f;
            Back_YScale = 1.0f;
            AutoCleanUp = true;

        }
    }

    public class Settings
    {
        private string m_destination;


        /// <summary>
        /// Stays null until Default is first read, and s_lock makes sure only one caller creates
        /// it.
        /// </summary>
        private static Settings s_instance = null;
        static private Object s_lock = new Object();

        /// <summary>
        /// Keyed by destination name, and kept as a public field so that Json.NET writes and reads
        /// it along with the properties.
        /// </summary>
        public System.Collections.Generic.Dictionary<string, IRD_SETTINGS> PrinterSettings;
        private Settings()
        {
            PrinterSettings = new System.Collections.Generic.Dictionary<string, IRD_SETTINGS>();

            // Goes through the property setter, but an empty string adds no entry, so a fresh
            // instance starts with an empty dictionary.
            Destination = "";
            RoutingNumber = "123456789";
            WorkDir = Path.GetTempPath();
            ImageResolution = 200;
        }

        public string Destination
        {
            get
            {
                return m_destination;
            }
            set
            {
                // A new, non-empty destination gets a default entry, so a lookup by the current
                // Destination finds settings. An existing entry is kept as it is, and an empty
                // name never creates one.
                if ((!PrinterSettings.ContainsKey(value)) && (value != ""))
                {
                    PrinterSettings[value] = new IRD_SETTINGS();
                }

                m_destination = value;
            }
        }
        public string WorkDir
        {
            set;
            get;
        }
        public string RoutingNumber
        {
            set;
            get;
        }
        public int ImageResolution
        {
            set;
            get;
        }


        public static Settings Default
        {
            get {
                // Only the first caller builds the instance, and every later read returns that
                // same shared object.
                lock (s_lock)
                {

                    if (s_instance == null)
                    {
                        try
                        {
                            // The file sits in the parent directory of
                            // Application.UserAppDataPath, which is the same path that Save writes
                            // to.
                            s_instance = JsonConvert.DeserializeObject<Settings>(File.ReadAllText(Path.Combine(Path.GetDirectoryName(Application.UserAppDataPath), "ampIRD.json")));

                            foreach (string keyDestination in s_instance.PrinterSettings.Keys)
                            {
                                // Trays that are null in the file are replaced with the default
                                // tray description, so callers never get a null tray name.
                                if (s_instance.PrinterSettings[keyDestination].MainPaperTray == null)
                                {
                                    s_instance.PrinterSettings[keyDestination].MainPaperTray = x9Tray.Default.Description;
                                }
                                if (s_instance.PrinterSettings[keyDestination].SeparatorPaperTray == null)
                                {
                                    s_instance.PrinterSettings[keyDestination].SeparatorPaperTray = x9Tray.Default.Description;
                                }
                            }
                            // The setter never adds an empty key, but one can still come from the
                            // file, so it is dropped here.
                            if (s_instance.PrinterSettings.ContainsKey(""))
                            {
                                s_instance.PrinterSettings.Remove("");
                            }
                        }
                        catch (Exception )
                        {
                            // Any failure replaces whatever was partly loaded with a fresh default
                            // instance. Failures include a missing file, malformed JSON, or a null
                            // dictionary or null result reaching the loop above.
                            s_instance = new Settings();
                        }
                    }
                }
                return s_instance;
            }
        }

        public void Save()
        {
            // Replaces the whole file with every serialized member, including PrinterSettings and
            // Destination. This write is not guarded by s_lock.
            File.WriteAllText(Path.Combine(Path.GetDirectoryName(Application.UserAppDataPath),  "ampIRD.json"), JsonConvert.SerializeObject(this));
        }
    }
}
