using System.Collections;
using System.Collections.Generic;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Common behavior for arrays
    /// </summary>
    public interface IECArrayValue : IECValueContainer, ICollection, IECPropertyValue
        {
        /// <summary>
        /// Gets the element at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        IECPropertyValue this[int index] { get; }

        /// <summary>
        /// Gets a value indicating whether the array has a fixed size.
        /// </summary>
        bool IsFixedSize { get; }

        /// <summary>
        /// Removes all elements.
        /// </summary>
        void Clear ();

        /// <summary>
        /// Adds a new element to the array.
        /// </summary>
        /// <returns>The new element.</returns>
        IECPropertyValue Add ();

        /// <summary>
        /// Inserts a new element at the specified index; the elements from there on move up one.
        /// </summary>
        /// <param name="index">The index.</param>
        /// <returns>The new element.</returns>
        IECPropertyValue InsertAt (int index);

        /// <summary>
        /// Removes the element at the specified index.
        /// </summary>
        /// <param name="index">The index.</param>
        void RemoveAt (int index);
        }
    }
