using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("MelsaRia.IRDPrint")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("IRDPrint.Tests")]
