namespace Bentley.Structural.Ism.IpcContract
{
    /// <summary>
    /// The ISM class numbers as the IPC side names them; each is the number of its IsmObjectType.
    /// </summary>
    public enum ECClasses
    {
        IsmTableSteelDeck_e = 3010,
    }
}
