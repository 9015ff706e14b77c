using System.Runtime.CompilerServices;

// The par-file check is internal; its tests reach it.
[assembly: InternalsVisibleTo("ObteVel.Tests")]
