/// <summary>
/// Holds no state or members beyond an empty public constructor.
/// </summary>
internal class CGJsonParser
    {
    public CGJsonParser ()
        {
        }
    }
