using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Lightweight
    {
    /// <summary>
    /// Must be implemented by an ECClass definition that wants to use a LightweightInstance
    /// </summary>
    /// <remarks>This interface could be used by persistent stores or other implementors of full-fledged property values.</remarks>
    /// <seealso cref="IECPropertyValue"/>
    public interface IECLightweightType : IECType, IECDump, IECNamed
        {
        #region Properties

        /// <summary>
        /// Gets the is read only delegate.
        /// </summary>
        /// <value>The is read only delegate.</value>
        ReadOnlyDelegate IsReadOnlyDelegate { get; }

        #endregion

        #region Methods

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.StringValue
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        string GetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.TryGetStringValue().
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <param name="stringValue">Native value of the wrapped value, or null on return, and true if the wrapped value can be successfully represented as a string.</param>
        /// <returns>True if the wrapped value can be successfully represented as a string.</returns>
        bool TryGetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.GetIntValue()
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        int GetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.TryGetIntValue()
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <param name="intValue">Native value of the wrapped value, or 0 on return, and true if the wrapped value can be successfully represented as an integer.</param>
        /// <returns>True if the wrapped value can be successfully represented as an integer.</returns>
        bool TryGetIntValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out int intValue);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.GetDoubleValue()
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        double GetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.TryGetDoubleValue()
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <param name="doubleValue">Native value of the wrapped value, or 0 on return, and true if the wrapped value can be successfully represented as a double.</param>
        /// <returns>True if the wrapped value can be successfully represented as an double.</returns>
        bool TryGetDoubleValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out double doubleValue);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.GetXmlStringValue()
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <returns>XML string of the value.</returns>
        string GetXmlStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal );

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.TryGetXmlStringValue()
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <param name="stringValue">Native value of the wrapped value, or an empty string on return, and true if the wrapped value can be successfully represented as an XML string.</param>
        /// <returns>True if the property value wrapper could retrieve an XML string.</returns>
        bool TryGetXmlStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out string stringValue);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.GetNativeValue()
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        object GetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.TryGetNativeValue().
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <param name="nativeValue">Native value of the wrapped value, or null on return, and true if the wrapped value can be successfully represented as a native CLR type.</param>
        /// <returns>True if the wrapped value can be successfully represented as the native CLR type.</returns>
        bool TryGetNativeValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, out object nativeValue);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.SetStringValue()
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <param name="value">The value.</param>
        void SetStringValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.SetIntValue()
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <param name="value">The new value.</param>
        void SetIntValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, int value);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.SetDoubleValue()
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <param name="value">The value.</param>
        void SetDoubleValue (object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, double value);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.SetXmlStringValue()
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <param name="value">The XML string value.</param>
        void SetXmlStringValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, string value);

        /// <summary>
        /// Corresponds to _call to IECPropertyValue.SetNativeValue()
        /// </summary>
        /// <param name="instanceData">The lightweight instance data object.</param>
        /// <param name="propertyData">The lightweight property data object.</param>
        /// <param name="arrayIndex">The array index.</param>
        /// <param name="propVal">The property value requesting the information.</param>
        /// <param name="value">The value.</param>
        void SetNativeValue(object instanceData, object propertyData, int arrayIndex, IECPropertyValue propVal, object value);
        #endregion
        }
    }
