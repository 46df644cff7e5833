using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("Ax9LibNet")]
[assembly: AssemblyVersion("2.0.0.0")]
[assembly: AssemblyFileVersion("2.0.0.0")]
[assembly: InternalsVisibleTo("MelsaRia.Tests")]
[assembly: InternalsVisibleTo("AMP License Server")]
