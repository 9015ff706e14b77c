namespace Renbevia.DotNetDSI
{
    // The values of the data-source information properties that the ADO.NET provider (Renbevia.Net) reads
    // (DSI_CONN_GROUP_BY, DSI_CONN_IDENTIFIER_CASE, DSI_CONN_QUOTED_IDENTIFIER_CASE and
    // DSI_DRIVER_SQL92_RELATIONAL_JOIN_OPERATORS): the ODBC standard's codes.

    public enum DataSourceGroupByBehavior : ushort
    {
        NotSupported = 0,
        MustMatch = 1,
        MustContainAllNonAggregates = 2,
        Unrelated = 3,
    }

    public enum UnquotedIdentifier : ushort
    {
        Upper = 1,
        LowerCase = 2,
        Sensitive = 3,
        Insensitive = 4,
    }

    public enum QuotedIdentifier : ushort
    {
        Upper = 1,
        LowerCase = 2,
        Sensitive = 3,
        Insensitive = 4,
    }

    [System.Flags]
    public enum JoinCapabilities : uint
    {
        FullOuter = 0x8,
        Inner = 0x10,
        LeftOuter = 0x40,
        RightOuter = 0x100,
    }
}
