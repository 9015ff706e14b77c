using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// General object that contains property values, all of which are identified using
    /// well-known names, as specified by the containers ClassDefinition property.
    /// </summary>
    public interface IECNamedValueContainer : IECValueContainer
        {
        #region Properties

        /// <summary>
        /// Gets the class that defines this container's layout.
        /// </summary>
        /// <value>The class.</value>
        /// <remarks>
        /// Remarks
        /// The class is used to define tho _names and types of the values contained in the container,
        /// the hierarchy naming (e.g. nested structs), and to create new values types.
        /// Note:
        /// When an instance is returned from the ECInstanceEnablerCache, its class definition will
        /// have the SchemaRefereneTable replaced with the SchemaTable of the enabler.
        /// Therefore, any type references should be established from the ECClass retrieved from
        /// the instance returned from the call to get an enabler from IECInstanceEnablerCache, and not
        /// from an IECInstance retrieved from an ECManager.
        /// </remarks>
        IECClass ClassDefinition { get; }
        #endregion

        #region Methods
        /// <summary>
        /// Returns the value of a property as a string.
        /// </summary>
        /// <param name="accessString">Name or nested naming path to a property or array entry</param>
        /// <returns>The string value of the requested content, this must be a XML-serialized form of an ECValue</returns>
        string GetAsString (string accessString);
        
        /// <summary>
        /// Sets the value of a property to the XML-serialized form of an ECValue
        /// </summary>
        /// <param name="accessString">Name or nested naming path to a property or array entry</param>
        /// <param name="value">The string value of the content, this must be a XML-serialized form of an ECValue</param>
        void SetAsString (string accessString, string value);
        #endregion
        }
    }
