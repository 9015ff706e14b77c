namespace Bentley.SelectServer.ManagedClient
{
    /// <summary>
    /// Operating system architecture of the client.
    /// </summary>
    public enum Architecture
    {
        X86,
        X64
    }

    /// <summary>
    /// What a licence status lets the product do: run, run limited, or shut down.
    /// </summary>
    public enum LicenseRunStatus
    {
        Ok,
        Limited,
        Shutdown
    }
}
