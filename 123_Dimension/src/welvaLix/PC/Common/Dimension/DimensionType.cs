namespace welvaLix.PC.Common.Dimension
{
    /// <summary>
    /// Clients store these integers, so existing values must not be renumbered.
    /// </summary>
    public enum DimensionType : int
    {
        Length = 0,
        Numeric = 1,
        Fractional = 2,
        // A leg made a dependent count by a NUMERIC, NUMLXTRNS or NUMRXTRNS rule, and an angle leg.
        DepDimLeft = 3,
        DepDimRight = 4,
        Angular = 5,
        // The names the validation code formats with: kDEF is a length shown in the unit of
        // measure, kRAD a plain number, kDST a value held in thousandths.
        kDEF = Length,
        kRAD = Numeric,
        kDST = Fractional,
        None = Length,
        Linear = Length,
        Span = Length,
        Num = Length,
        Exact = Length,
        English = Length,
        Metric = Fractional,
        DIM_NORMAL = Length,
        Quantity = Numeric,
    }
}
