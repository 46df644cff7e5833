using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("MelsaRia.Tools")]
[assembly: AssemblyVersion("1.0.0.0")]

// The tool classes are internal in each part they come from; the one built copy serves them all.
[assembly: InternalsVisibleTo("Ax9LibNet")]
[assembly: InternalsVisibleTo("AMP License Server")]
[assembly: InternalsVisibleTo("X9SQL")]
[assembly: InternalsVisibleTo("X9SQL Service2x")]
[assembly: InternalsVisibleTo("X9ToOracle")]
[assembly: InternalsVisibleTo("UtilityWeb")]
[assembly: InternalsVisibleTo("GaltaVia")]
[assembly: InternalsVisibleTo("MelsaRia.IRDPrint")]
[assembly: InternalsVisibleTo("AmpLibNetClasses")]
[assembly: InternalsVisibleTo("x9View")]
[assembly: InternalsVisibleTo("MelsaRia.Tests")]
