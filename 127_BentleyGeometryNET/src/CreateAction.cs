namespace Bentley.GeometryNET
    {
    /// <summary>
    /// Indicator for ways of transferring data between native and managed objects.
    /// </summary>
      public enum CreateAction
        {
        /// <summary>
        /// Indicate that client needs copy of the data.
        /// </summary>
        Clone = 0,
     
        /// <summary>
        /// Indicate that the incoming pointer can be memory-captured
        /// </summary>
        Capture = 1,
        }
}
