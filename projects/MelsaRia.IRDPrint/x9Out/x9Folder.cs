/*
 * Caches folder paths the program uses, in static properties: the executable's directory, an
 * IRDPrint folder under the temp path, the Windows directory and a log directory. Each getter
 * fills its cache the first time it is read, and the setters replace the cached value. The log
 * directory falls back to the work directory.
 */
using System;
using System.IO;
using System.Reflection;
using MelsaRia.Tools.Extensions;

namespace MelsaRia.IRDPrint.x9Out
{
    internal static class x9Folder
    {
        private static string _CurrentDirectory = null;
        public static string CurrentDirectory
        {
            get {
                // An empty string also triggers the value to be worked out again.
                if (string.IsNullOrEmpty(_CurrentDirectory)) {
                    _CurrentDirectory = System.IO.Path.GetDirectoryName(System.Reflection.Assembly.GetExecutingAssembly().Location);

                }
                return _CurrentDirectory;
            }
            set {
                _CurrentDirectory = value;
            }
        }
        

        private static string _WorkDirectory = null;
        public static string WorkDirectory {
            get {
                try {
                    // The path is cached before the folder is created, so if creation fails it is
                    // logged, the path is still returned and later reads do not try again.
                    if (_WorkDirectory == null) {
                        _WorkDirectory = System.IO.Path.Combine(System.IO.Path.GetTempPath(), "IRDPrint");
                        if (!Directory.Exists(_WorkDirectory))
                            Directory.CreateDirectory(_WorkDirectory);
                    }
                }
                catch (Exception ex) {
                    x9Trace.WriteLine("Error with WorkDirctory. " + ex.DeepMessage());
                }
                return _WorkDirectory;
            }
            set {
                _WorkDirectory = value;
            }
        }


        private static string _WindowsDirectory = null;
        public static string WindowsDirectory
        {
            get {
                if (_WindowsDirectory == null) {
                    // Takes the parent folder of the system folder.
                    _WindowsDirectory = System.IO.Path.GetDirectoryName(Environment.GetFolderPath(System.Environment.SpecialFolder.System));

                }
                return _WindowsDirectory;
            }
        }


        private static string _LogDirectory = null;
        public static string LogDirectory
        {
            get {
                if (_LogDirectory == null) {
                    // Copies the work directory when first read; later changes to WorkDirectory do
                    // not change it.
                    _LogDirectory = WorkDirectory;
                }
                return _LogDirectory;
            }
            set
            {
                _LogDirectory = value;
            }
        }
    }
}
