using System.Runtime.CompilerServices;

// The common geometry classes (built from the same source tree as their own assembly) read the raw fields.
[assembly: InternalsVisibleTo ("Bentley.GeometryNET.Common")]
