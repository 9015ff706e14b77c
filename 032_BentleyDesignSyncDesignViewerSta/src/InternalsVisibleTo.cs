using System.Runtime.CompilerServices;

[assembly: InternalsVisibleTo("Bentley.DesignSync.DesignViewer.Starter.Tests")]
