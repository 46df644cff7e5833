using System.Reflection;

[assembly: AssemblyTitle("X9ToOracle")]
[assembly: AssemblyVersion("1.0.0.0")]
