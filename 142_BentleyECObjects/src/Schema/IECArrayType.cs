using System;

using Bentley.ECObjects.Expressions;
using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// An array struct can be used to describe I-sets.
    /// </summary>
    /// <remarks>
    /// Note: Specialized IECType implemenations may want to override the NativeDataType
    /// to allow direct decoding into a structure of data packed in CIS style into a persistent
    /// buffer.
    /// </remarks>
    [CLSCompliant (false)]
    public interface IECArrayType : IECType, IECDump, IECNamed
        {
        #region Properties

        /// <summary>
        /// Gets the type of the member.
        /// </summary>
        /// <value>The type of the member.</value>
        IECType ElementType { get; }

        /// <summary>
        /// Gets the min occurs.
        /// </summary>
        /// <value>The min occurs.</value>
        uint MinOccurs { get; }

        /// <summary>
        /// Gets the max occurs.
        /// </summary>
        /// <value>The max occurs.</value>
        uint MaxOccurs { get; }
        #endregion
        }

    }
