using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("X9SQL")]
[assembly: AssemblyVersion("2.0.0.0")]
[assembly: AssemblyFileVersion("2.0.0.0")]
[assembly: InternalsVisibleTo("X9SQL.Tests")]
