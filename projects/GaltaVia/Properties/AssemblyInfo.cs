using System.Reflection;

[assembly: AssemblyTitle("GaltaVia")]
[assembly: AssemblyVersion("1.0.0.0")]
