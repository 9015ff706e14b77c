using System.Runtime.CompilerServices;

// The tests drive the native callbacks (InteropFunctions) as native code would.
[assembly: InternalsVisibleTo("Bentley.DistributedProcessing.Tests")]
