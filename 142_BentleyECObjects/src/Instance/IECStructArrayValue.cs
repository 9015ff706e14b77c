using System;

using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Common behavior for struct arrays
    /// </summary>
    public interface IECStructArrayValue : IECArrayValue
        {
        #region Methods

        /// <summary>
        /// Adds to the array with the new element's ECClass defintion.
        /// </summary>
        /// <param name="memberType">The member type.</param>
        /// <returns>An untyped array entry of meber name type</returns>
        IECStructValue Add (IECClass memberType);

        /// <summary>
        /// Adds to the array with the new element's ECClass defined by a string.
        /// </summary>
        /// <param name="memberType">Type of the member.</param>
        /// <returns>An untyped array entry of meber name type</returns>
        IECStructValue Add (string memberType);
        #endregion
        }
    }
