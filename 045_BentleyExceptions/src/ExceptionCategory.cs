namespace Bentley.Exceptions
    {
	/// <summary>
	/// Categories for exception handling decisions
	/// </summary>
    public enum ExceptionCategory
	    {
	    /// <summary>
	    /// exception is of unknown severity or no special handling
	    /// </summary>
	    Unknown = 0,
	    /// <summary>
	    /// the program has behaved inappropriately
	    /// </summary>
	    ProgrammerException = 1,
	    /// <summary>
	    /// the exception was due to other factors external to the program
	    /// </summary>
	    EnvironmentalException = 2,
        /// <summary>
        /// The exception can be shown to the user in an informational text message, and does not indicate
        /// serious problems
        /// </summary>
        UserFriendlyException = 3,
        }

    }
