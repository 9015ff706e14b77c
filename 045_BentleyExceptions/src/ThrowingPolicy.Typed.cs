using System;

namespace Bentley.Exceptions
{
    public static partial class ThrowingPolicy
    {
        /// <summary>
        /// Applies the default throwing policy and gives the exception back with its own type:
        /// throw ThrowingPolicy.Apply&lt;ArgumentNullException&gt;(new ArgumentNullException("x"));
        /// </summary>
        public static T Apply<T>(T e) where T : Exception
        {
            Apply((Exception)e);
            return e;
        }
    }

    /// <summary>
    /// The throwing policy called on the exception itself: throw new ArgumentNullException("x").Apply();
    /// </summary>
    public static class ThrowingPolicyExtensions
    {
        public static T Apply<T>(this T e) where T : Exception
        {
            return ThrowingPolicy.Apply<T>(e);
        }
    }
}
