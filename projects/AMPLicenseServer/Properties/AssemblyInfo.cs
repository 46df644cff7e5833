using System.Reflection;

[assembly: AssemblyTitle("AMP License Server")]
[assembly: AssemblyVersion("2.0.0.0")]
