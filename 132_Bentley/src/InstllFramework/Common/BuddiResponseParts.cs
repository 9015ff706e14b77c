namespace Bentley.InstllFramework.Common
{
    // The three parts of a BuddiResponse. No caller reads their members, so they carry none.

    /// <summary>The request the lookup service answered.</summary>
    public class Request
    {
    }

    /// <summary>The status of the lookup.</summary>
    public class ResultInfo
    {
    }

    /// <summary>What the lookup found.</summary>
    public class Result
    {
    }
}
