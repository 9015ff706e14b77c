using System.Reflection;
using System.Runtime.InteropServices;

// Information about this assembly is defined by the following attributes.
// Change them to the values specific to your project.

[assembly: AssemblyTitle("welvaLix.PC.Common.Dimension")]
[assembly: AssemblyDescription("Dimension Class COM")]
[assembly: AssemblyCompany("Northwind Tools")]
[assembly: AssemblyProduct("welvaLix.PC.Common.Dimension")]
[assembly: AssemblyCopyright("Copyright ©  2014-2020")]
[assembly: AssemblyTrademark("")]

// This sets the default COM visibility of types in the assembly to invisible.
// If you need to expose a type to COM, use [ComVisible(true)] on that type.
[assembly: ComVisible(false)]

// The assembly version has following format :
//
// Major.Minor.Build.BuildIncrement
// 
[assembly: AssemblyVersion("7.20.1.33")]
