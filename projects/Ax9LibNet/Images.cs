using System;
using System.Diagnostics;
using System.IO;
using System.Reflection;

namespace MelsaRia.X9Lib
{
    /// <summary>
    /// Builds an X9 file from a folder of check images through the engine's command-line tool,
    /// Ax9Lib.exe, which sits beside the library; the tool's exit code is the X9Result (the Tools*
    /// codes among them).
    /// </summary>
    static class Images
    {
        public static X9Result ConvertFromImages(string folder, bool recursive)
        {
            string tool = Path.Combine(Path.GetDirectoryName(Assembly.GetExecutingAssembly().Location), "Ax9Lib.exe");
            if (!File.Exists(tool))
                return X9Result.MissingAx9LibDLL;
            if (!Directory.Exists(folder))
                return X9Result.NetFileAccessError;

            ProcessStartInfo info = new ProcessStartInfo(tool, String.Format("ConvertFromImages \"{0}\"{1}", folder, recursive ? " /s" : ""));
            info.UseShellExecute = false;
            info.CreateNoWindow = true;
            using (Process process = Process.Start(info))
            {
                process.WaitForExit();
                return (X9Result)process.ExitCode;
            }
        }
    }
}
