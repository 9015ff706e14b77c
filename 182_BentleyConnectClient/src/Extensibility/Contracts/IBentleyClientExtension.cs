using System;

namespace Bentley.Connect.Client.Extensibility.Contracts
{
    /// <summary>
    /// An extension of the client: exported through MEF from an assembly in the "extensions" folder and loaded by
    /// the ExtensionManager after sign-in; stopped when the client stops its processes.
    /// </summary>
    public interface IBentleyClientExtension
    {
        string Name { get; }

        Guid Identifier { get; }

        string Description { get; }

        void Stop();
    }
}
