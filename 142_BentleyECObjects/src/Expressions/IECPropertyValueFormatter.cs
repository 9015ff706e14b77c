using System;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Expressions
    {
    /// <summary>
    /// Class that can extract a DWG-compatible string given an AECBLdr IECInstance describing the format wanted
    /// </summary>
    public interface IECPropertyValueFormatter
        {
        #region Methods

        /// <summary>
        /// Gets the format instance.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="initializeAll">if set to <c>true</c> [initialize all].</param>
        IECInstance GetFormatControl (int mode, bool initializeAll);

        /// <summary>
        /// Converts a format instance to the specified mode.
        /// </summary>
        /// <param name="mode">The mode.</param>
        /// <param name="formatInstance">The format instance.</param>
        IECInstance ConvertFormatControlToMode (int mode, IECInstance formatInstance);

        /// <summary>
        /// Gets a DWG format string given a format instance and some other useful information.
        /// </summary>
        /// <param name="requiredVersionNumber">Required version number.</param>
        /// <param name="maximumVersionNumber">Maximum version number.</param>
        /// <param name="property">The property.</param>
        /// <param name="formatInstance">The format instance.</param>
        string GetDWGFormatString (
            out int requiredVersionNumber,
            int maximumVersionNumber,
            IECProperty property,
            IECInstance formatInstance
            );

        #endregion

        #region formatting

        /// <summary>
        /// Gets the formatted string based on the contents of a given format instance.
        /// </summary>
        /// <param name="propertyValue">The property value.</param>
        /// <param name="formatInstance">The format instance.</param>
        String GetFormattedString (IECPropertyValue propertyValue, IECInstance formatInstance);

        #endregion

        #region Persisted FormatControls
        /// <summary>
        /// Creates the byte array that will persist a format instance.
        /// </summary>
        /// <param name="formatControl">The format control.</param>
        Byte[] CreatePersistentFromFormatInstance (IECInstance formatControl);

        /// <summary>
        /// Creates the format instance from the persisted form.
        /// </summary>
        /// <param name="serializedFormatControl">The serialized format control.</param>
        IECInstance CreateFormatInstanceFromPersistent (Byte[] serializedFormatControl);

        #endregion

        #region XmlFormatControls
        /// <summary>
        /// Creates the xml string from format instance.
        /// </summary>
        /// <param name="formatControl">The format control.</param>
        string CreateStringFromFormatInstance (IECInstance formatControl);

        /// <summary>
        /// Creates the format instance from string.
        /// </summary>
        /// <param name="serializedFormatControl">The serialized format control.</param>
        IECInstance CreateFormatInstanceFromString (string serializedFormatControl);

        #endregion

        #region Used By Property Grid

        /// <summary>
        /// Takes a format instance as supplied by the Formatter and waters it down to
        /// a version appropriate for use by the Property Grid.
        /// </summary>
        /// <remarks>
        /// The formatter supplies everything required for formatting, or building a dwg string.
        /// The property grid wants to display only one propertyValue when Editing a thypropertyValue formatted Value.
        /// So furthermore, this call returns the same instance as passed in, except that all
        /// propertyValues that are not in use are set to null and do not appear in the returned instance. All
        /// other properties that do appear in the instance are actually still valid. Also, these properties are made
        /// ReadOnly. It is the responsibility of the Property Grid to set the read-onlyness to the correct state for
        /// its view (that is either all enabled or all grayed out). This can be done using the
        /// ReadOnlyPerInstance.Style() call.
        /// <seealso cref="ReadOnlyPerInstanceAttribute"/>.
        /// </remarks>
        /// <param name="instanceWithNullPropertyValues">The instance with null propertyValue values</param>
        /// <returns>The format instance is watered down for use by the Property Grid</returns>
        IECInstance ConvertToEditorFormatInstance (IECInstance instanceWithNullPropertyValues);

        /// <summary>
        /// Converts the format instance that emenated from the editor into something consumable
        /// by all the underlying formatting and dwg string routines.
        /// </summary>
        /// <remarks>
        /// This is the inverse of the ConvertToEditorFormatInstance() call.
        /// </remarks>
        /// <param name="instanceWithoutNullPropertyValues">A format instance sans null property values.</param>
        /// <returns>The same instance as passed in, but with all null property values added.</returns>
        IECInstance ConvertFromEditorFormatInstance (IECInstance instanceWithoutNullPropertyValues);

        /// <summary>
        /// Handles the format propertyValue value changed.
        /// </summary>
        /// <param name="refresh">if set to <c>true</c> [refresh].</param>
        /// <param name="changedProperty">Changed propertyValue.</param>
        void HandleFormatPropertyValueChanged (out bool refresh, IECPropertyValue changedProperty);
        #endregion

        /// <summary>
        /// Converts the value from the Format Control to something appropriate for the expression evaluator's value context.
        /// </summary>
        object GetValueContext (IECPropertyValue propertyValue);

        /// <summary>
        /// Converts an internal symbol value to something that DGNPlatform can work with.
        /// </summary>
        /// <param name="propertyValue">The property value.</param>
        /// <param name="value">The value.</param>
        /// <returns>The same value as passed in</returns>
        object ConvertFromExpressionType(IECPropertyValue propertyValue, object value);

        /// <summary>
        /// Converts from a DGN symbol to an internal symbol.
        /// </summary>
        /// <param name="propertyValue">The property value.</param>
        object ConvertToExpressionType(IECPropertyValue propertyValue);
        }

    #region Delegates

    /// <summary>
    /// Delegate describing the location where to get _Instances from for the expression evaluator.
    /// </summary>
    public delegate ECInstanceList GetThisInstanceContext ();
    #endregion
    }
