using System.Runtime.CompilerServices;

// The list wrappers are created by the licence client; their tests create them directly.
[assembly: InternalsVisibleTo("Bentley.SelectServer.ManagedClient.Tests")]
