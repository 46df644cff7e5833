using System;
using System.IO;
using System.Linq;
using System.Text;
using MelsaRia.IRDPrint;
using MelsaRia.IRDPrint.Formatters;
using MelsaRia.IRDPrint.OutputDevices;

// IRD Print example:
//   IRDPrintExample make-x9 FILE                 writes a small X9.37 file (one check)
//   IRDPrintExample devices                      lists the output devices with their trays and forms
//   IRDPrintExample pdf FILE OUT.pdf             prints the file's items as IRDs to a PDF
//   IRDPrintExample tif FILE OUTFOLDER           prints them to TIF files
//   IRDPrintExample print FILE [PRINTER]         prints them to a printer
//   IRDPrintExample settings-save DEST NUP       saves the print settings of a destination
//   IRDPrintExample settings-show                loads and shows the saved print settings
class Program
{
    static int Main(string[] args)
    {
        string cmd = args.Length > 0 ? args[0] : "devices";
        switch (cmd)
        {
            case "make-x9":
                File.WriteAllBytes(args[1], SampleX9());
                Console.WriteLine("wrote " + args[1]);
                return 0;
            case "devices":
                foreach (x9Device device in x9Device.Installed)
                {
                    Console.WriteLine("{0} (printer: {1}, extension: {2})", device.Description, device.PrinterName, device.Extension);
                    if (device is x9Printer printer)
                        Console.WriteLine("  trays: " + string.Join(", ", printer.Trays.Select(t => t.Description + " [" + t.ID + "]")));
                    foreach (x9Form form in device.Forms)
                        Console.WriteLine("  form: {0} ({1} x {2} in)", form.Name ?? "(unnamed)", form.Width, form.Height);
                }
                return 0;
            case "pdf":
                return Report(x9Device.PdfFile(), Job(args[1], args[2]));
            case "tif":
                return Report(x9Device.TifFile(), Job(args[1], args[2]));
            case "print":
                return Report(x9Device.DirectPrinter(args.Length > 2 ? args[2] : "<Default Printer>"), Job(args[1], null));
            case "settings-save":
                Settings.Default.Destination = args[1];
                Settings.Default.PrinterSettings[args[1]].nUp = int.Parse(args[2]);
                Settings.Default.Save();
                Console.WriteLine("saved settings of " + args[1]);
                return 0;
            case "settings-show":
                Settings s = Settings.Default;
                Console.WriteLine("destination: {0}, routing: {1}, work: {2}, dpi: {3}", s.Destination, s.RoutingNumber, s.WorkDir, s.ImageResolution);
                foreach (var kv in s.PrinterSettings)
                    Console.WriteLine("  {0}: nUp {1}, main tray {2}, printer {3}, paper {4}", kv.Key, kv.Value.nUp, kv.Value.MainPaperTray, kv.Value.PrinterName, kv.Value.QualifiedPaperType);
                return 0;
        }
        Console.WriteLine("unknown command " + cmd);
        return 2;
    }

    static x9IRD Job(string file, string output)
    {
        x9IRD ird = new x9IRD(file);
        ird.WorkDirectory = Path.Combine(Path.GetTempPath(), "IRDPrintExample");
        Directory.CreateDirectory(ird.WorkDirectory);
        if (output != null)
            ird.OutputToFileDestination = output;
        return ird;
    }

    static int Report(x9Device device, x9IRD ird)
    {
        x9Result result = device.Print(ird);
        Console.WriteLine("{0}: {1} {2}", device.Description, result.ErrorCode, result.Message);
        if (!string.IsNullOrEmpty(device.LastMessage))
            Console.WriteLine("  last message: " + device.LastMessage);
        return result.Success ? 0 : 1;
    }

    /// <summary>
    /// The smallest X9.37 file of one check: records 01, 10, 20, 25, 70, 90, 99, each an 80-character
    /// ASCII record behind a 4-byte big-endian length.
    /// </summary>
    static byte[] SampleX9()
    {
        string date = DateTime.Now.ToString("yyyyMMdd");
        string[] records =
        {
            "0103T123456780123456780" + date + "1200NAFirst Bank        Second Bank       A ",
            "1001123456780123456780" + date + date + "1200IG1       Contact Name  5551234567 0  ",
            "200112345678012345678" + date + date + "1         1         1         1  ",
            "25    12345678 123456789012345/0000012345000000000000001G0" ,
            "700001000000000123450000000000000000000001                        ",
            "9000000001000000010000000000123450000000001First Bank  " + date + "            ",
            "9900000001000000010000000100000000000123450000000001Contact Name  5551234567          ",
        };
        using (MemoryStream ms = new MemoryStream())
        {
            foreach (string r in records)
            {
                byte[] rec = Encoding.ASCII.GetBytes(r.PadRight(80).Substring(0, 80));
                ms.Write(new byte[] { 0, 0, 0, (byte)rec.Length }, 0, 4);
                ms.Write(rec, 0, rec.Length);
            }
            return ms.ToArray();
        }
    }
}
