#region Usings
using System;
using System.Diagnostics.CodeAnalysis;
using System.Security;

using Bentley.ECSystem.Extensibility;
using Bentley.Logging;
#endregion

namespace Bentley.ECSystem.Extensibility
    {
    /// <summary>
    /// Attribute to be used on an <see cref="ExtensionBase"/> derived class to mark it as an ECSystem extension class.
    /// </summary>
    [AttributeUsage (AttributeTargets.Class)]
    public class ECExtensionAttribute : Attribute
        {
        /// <summary>
        /// Creates a new instance of the class.
        /// </summary>
        public ECExtensionAttribute()
            {}
        }
    }
