namespace Bentley.FsrECPlugin
    {
    /// <summary>
    /// Reports progress of a long operation: the step just reached, out of the total number of steps.
    /// </summary>
    public delegate void ProgressDelegate (int current, int total);
    }
