/*
 * Declares the macro end values, with NotSet alongside I, F and M.
 */
namespace ObteVel.Enums
{
    public enum MacroEnds
    {
        NotSet,
        I,
        F,
        M
    }
}
