namespace Bentley.EC.Controls
{
    /// <summary></summary>
    public delegate void ErrorOccurredHandler(TreeDefinition sender, string errorMessage);
}
