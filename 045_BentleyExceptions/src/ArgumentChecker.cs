using System;

namespace Bentley.Exceptions
    {
    /// <summary>
    /// Argument checks that throw through the throwing policy.
    /// </summary>
    public static class ArgumentChecker
        {
        /// <summary>
        /// Throws an ArgumentNullException naming the parameter when value is null.
        /// </summary>
        public static void ThrowIfNull (object value, string parameterName)
            {
            if (null == value)
                throw ThrowingPolicy.Apply (new ArgumentNullException (parameterName));
            }

        /// <summary>
        /// Throws an ArgumentNullException when value is null and an ArgumentException when it is empty.
        /// </summary>
        public static void ThrowIfNullOrEmpty (string value, string parameterName)
            {
            ThrowIfNull (value, parameterName);
            if (0 == value.Length)
                throw ThrowingPolicy.Apply (new ArgumentException ("The value must not be empty.", parameterName));
            }

        /// <summary>
        /// Throws an ArgumentNullException when value is null and an ArgumentException when it is empty or white space.
        /// </summary>
        public static void ThrowIfNullOrWhiteSpace (string value, string parameterName)
            {
            ThrowIfNull (value, parameterName);
            if (string.IsNullOrWhiteSpace (value))
                throw ThrowingPolicy.Apply (new ArgumentException ("The value must not be empty or white space.", parameterName));
            }
        }
    }
