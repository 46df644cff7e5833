using System.Reflection;

[assembly: AssemblyTitle("UtilityWeb")]
[assembly: AssemblyVersion("1.0.0.0")]
