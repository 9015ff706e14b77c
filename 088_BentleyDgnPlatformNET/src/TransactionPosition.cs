using System.Diagnostics.CodeAnalysis;


namespace Bentley.DgnPlatformNET
{
/// <summary>
/// Position of undo/redo transactions.
/// </summary>
public class TransactionPosition
    {
    /// <summary>
    /// Public mutable field; the copy constructor duplicates only this value.
    /// </summary>
    public int Position;
    
    public TransactionPosition ()
        {
        }

    internal TransactionPosition (TransactionPosition source)
        {
        // Copies by value, so changing the copy's Position never affects source; a null source
        // throws.
        Position = source.Position;
        }
    }
} // namespace Bentley.DgnPlatformNET
