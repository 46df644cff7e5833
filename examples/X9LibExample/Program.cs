using System;
using MelsaRia.X9Lib;

namespace X9LibExample
{
    /// <summary>
    /// X9LibExample [x9file] [tif]: the version, a balance test of the file, an account parse and the
    /// license info, each with its X9Result and message.
    /// </summary>
    static class Program
    {
        static void Main(string[] args)
        {
            X9Lib x9 = new X9Lib();
            x9.WorkingDirectory = System.IO.Path.GetTempPath();

            string version; int major1, major2, minor1, minor2;
            Show(x9, "GetVersion", x9.GetVersion(out version, out major1, out major2, out minor1, out minor2));
            Console.WriteLine("  version {0} {1}.{2}.{3}.{4}", version, major1, major2, minor1, minor2);

            Show(x9, "TestBalance", x9.TestBalance(args.Length > 0 ? args[0] : "sample.x9"));

            string auxOnUs, onUs, account, notAccount; int accountType;
            Show(x9, "ParseAccount", x9.ParseAccount("", "", "12345678/1001", out auxOnUs, out onUs, out account, out notAccount, out accountType));
            Console.WriteLine("  account '{0}' type {1}", account, accountType);

            X9LicenseInfo info;
            Show(x9, "GetLicenseInfo", x9.GetLicenseInfo(out info));

            // The other faces of the library: the QA library's image correction goes through the
            // imaging engine, the classic (COM) faces through X9Lib.
            X9qLib x9q = new X9qLib();
            Show(x9q, "X9qLib.TIFFCorrect", x9q.TIFFCorrect(args.Length > 1 ? args[1] : "check.tif", System.IO.Path.GetTempFileName(), 1));
            X9LibClassic classic = new X9LibClassic();
            classic.WorkingDirectory = System.IO.Path.GetTempPath();
            Console.WriteLine("X9LibClassic.TestBalance: {0}", classic.TestBalance(args.Length > 0 ? args[0] : "sample.x9"));
            X9LibClassicCpp classicCpp = new X9LibClassicCpp();
            classicCpp.WorkingDirectory = System.IO.Path.GetTempPath();
            Console.WriteLine("X9LibClassicCpp.TestBalance: {0}", classicCpp.TestBalance(args.Length > 0 ? args[0] : "sample.x9"));
        }

        static void Show(X9Lib x9, string call, X9Result result)
        {
            Console.WriteLine("{0}: {1} ({2}) {3}", call, result, (int)result, x9.LastMessage);
        }
    }
}
