using System;

namespace Bentley.Exceptions
	{
    /// <summary>
    /// Throws exceptions
    /// </summary>
	public interface IExceptionThrower
		{
        /// <summary>
        /// Throws the defined exception.
        /// </summary>
        /// <param name="e">exception to throw</param>
        /// <returns>exception to throw</returns>
        Exception Throwing(Exception e);
		}
	}
