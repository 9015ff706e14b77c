/*
 * Declares read-only output switches, a decimal-place count and a macro element identifier.
 */
namespace ObteVel.Interfaces
{
    public interface IFeniceParameters
    {
        bool OutputPopMarks { get; }
        bool OutputScribeData { get; }
        bool OutputMacros { get; }
        int NumberOfDecimalPlaces { get; }
        string MacroElementIdentifier { get; }
    }
}
