namespace Bentley.ECObjects.Standards
{
    /// <summary>
    /// This namespace contains definitions for ECCustomAttributeContainers
    /// </summary>
    class NamespaceDoc
    {
    }
}
