using System.Runtime.CompilerServices;

// The change-tracking schema editor (064) uses the internal custom attribute reference helper and schema change tracking state.
[assembly: InternalsVisibleTo ("Bentley.EC.SchemaEvolution")]
