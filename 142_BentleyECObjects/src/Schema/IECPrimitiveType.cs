using System;

using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// All subtypes of ECPrimitiveTypes are these objects.
    /// </summary>
    public interface IECPrimitiveType : IECType, IECDump, IECNamed
        {
        #region Properties

        /// <summary>
        /// Gets the native CLR type for this primitive type.
        /// </summary>
        /// <value>The native CLR type.</value>
        Type NativeCLRType { get; }
        #endregion
        }
    }
