using System.Runtime.CompilerServices;

// The gateway clients are internal; their tests call them directly.
[assembly: InternalsVisibleTo("Bentley.Entitlement.Gateway.Client.Tests")]
