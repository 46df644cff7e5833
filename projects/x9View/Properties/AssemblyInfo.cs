using System.Reflection;
using System.Runtime.CompilerServices;

[assembly: AssemblyTitle("x9View")]
[assembly: AssemblyVersion("1.0.0.0")]
[assembly: InternalsVisibleTo("x9View.Tests")]
