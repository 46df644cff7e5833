using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("X9SQL Service2x")]
[assembly: AssemblyVersion("2.0.0.0")]
[assembly: AssemblyFileVersion("2.0.0.0")]
[assembly: InternalsVisibleTo("X9SQLService.Tests")]
