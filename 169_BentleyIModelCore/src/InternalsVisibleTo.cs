// The view importer (041) opens i-models through IModel's internal opening calls.
[assembly: System.Runtime.CompilerServices.InternalsVisibleTo("Bentley.IModel.ViewImporter")]
