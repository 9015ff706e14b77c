namespace welvaLix.PC.MiscFunctions
{
    /// <summary>
    /// The length and trig conversions under the name the shape and dimension code imports: the
    /// members (ConvertLgth, GetLgth, mmToUML, mmToFtInches, SymArith, the degree trig helpers and
    /// RoundToNearest) are those of welvaLix.PC.Convert.
    /// </summary>
    public class Convert : welvaLix.PC.Convert
    {
    }
}
