using System;
using System.Linq.Expressions;
using System.Reflection;

namespace Bentley.ECSystem
    {
    // Members that Bentley.DesignSync.Support (008) names its policy assertions with.
    public abstract partial class ECPolicy
        {
        /// <summary>The assertion name of a policy assertion property: the property whose getter is given.</summary>
        public static string GetPolicyAssertionName (MethodInfo getter)
            {
            return getter.Name.StartsWith ("get_", StringComparison.Ordinal) ? getter.Name.Substring (4) : getter.Name;
            }
        }

    /// <summary>The methods of a property of T, named by an expression (o => o.Property).</summary>
    public static class MethodInfo<T>
        {
        public static MethodInfo GetGetMethod<TValue> (Expression<Func<T, TValue>> property)
            {
            return ((PropertyInfo) ((MemberExpression) property.Body).Member).GetGetMethod ();
            }
        }
    }
