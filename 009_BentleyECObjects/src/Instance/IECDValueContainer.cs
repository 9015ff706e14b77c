using System.Runtime.InteropServices;
using Bentley.ECObjects.Schema;
using Bentley.GeometryNET;

namespace Bentley.ECObjects.Instance
{ 
    #region INTERFACE:IECDValueContainer
    /// <summary>
    /// Defines an interface that is used to read and write ECDValue.
    /// </summary>
    [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly")]
    public interface IECDValueContainer
    {
        /// <summary>
        /// Get the integer value of an ECDValue.
        /// </summary>
        /// <param name="propertyValue">Property used to get the integer value.</param>
        /// <returns>Integer value of the specified ECDValue.</returns>
        int GetIntegerValue(ECDValue propertyValue);
        
        /// <summary>
        /// Get the (long) integer value of an ECDValue.
        /// </summary>
        /// <param name="propertyValue">Property used to get the integer value.</param>
        /// <returns>Integer value of the specified ECDValue.</returns>
        long GetLongValue(ECDValue propertyValue);
        
        /// <summary>
        /// Get the double value of an ECDValue.
        /// </summary>
        /// <param name="propertyValue">Property used to get the double value.</param>
        /// <returns>Double value of the specified ECDValue.</returns>
        double GetDoubleValue(ECDValue propertyValue);
        
        /// <summary>
        /// Get the string value of an ECDValue.
        /// </summary>
        /// <param name="propertyValue">Property used to get the string value.</param>
        /// <returns>String value of the specified ECDValue.</returns>
        string GetStringValue(ECDValue propertyValue);
        
        /// <summary>
        /// Get the boolean value of an ECDValue.
        /// </summary>
        /// <param name="propertyValue">Property used to get the boolean value.</param>
        /// <returns>Boolean value of the specified ECDValue.</returns>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        bool GetBooleanValue(ECDValue propertyValue);

        /// <summary>
        /// Get the 2D point value of an ECDValue.
        /// </summary>
        /// <param name="propertyValue">Property used to get the 2D point value.</param>
        /// <returns>2D point value of the specified ECDValue.</returns>
        DPoint2d GetPoint2DValue(ECDValue propertyValue);
        
        /// <summary>
        /// Get the 3D point value of an ECDValue.
        /// </summary>
        /// <param name="propertyValue">Property used to get the 3D point value.</param>
        /// <returns>3D point value of the specified ECDValue.</returns>
        DPoint3d GetPoint3DValue(ECDValue propertyValue);

        /// <summary>
        /// Gets the DateTime value of an ECDValue. 
        /// </summary>
        /// <param name="propertyValue">Property used to get the DateTime value.</param>
        /// <returns>DateTime value of the specified ECDValue.</returns>
        System.DateTime GetDateTimeValue(ECDValue propertyValue);

        /// <summary>
        /// Get the binary value of an ECDValue.
        /// </summary>
        /// <param name="propertyValue">Property used to get the binary value.</param>
        /// <returns>Binary value of the specified ECDValue.</returns>
        byte[] GetBinaryValue(ECDValue propertyValue);
          
        /// <summary>
        /// Get the array size of an ECDValue.
        /// </summary>
        /// <param name="propertyValue">Property used to get the array size.</param>
        /// <returns>Array size of the specified ECDValue.</returns>
        int GetArraySize(ECDValue propertyValue);

        /// <summary>
        /// Set the long value for an ECDValue.
        /// </summary>
        /// <param name="propertyValue">ECDValue to store the long value.</param>
        /// <param name="value">Value to store in the propertyValue.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus SetLongValue(ECDValue propertyValue, long value);

        /// <summary>
        /// Set the integer value for an ECDValue.
        /// </summary>
        /// <param name="propertyValue">ECDValue to store the integer value.</param>
        /// <param name="value">Value to store in the propertyValue.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus SetIntegerValue(ECDValue propertyValue, int value);

        /// <summary>
        /// Set the string value for an ECDValue.
        /// </summary>
        /// <param name="propertyValue">ECDValue to store the string value.</param>
        /// <param name="value">Value to store in the propertyValue.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus SetStringValue(ECDValue propertyValue, string value);

        /// <summary>
        /// Set the double value for an ECDValue.
        /// </summary>
        /// <param name="propertyValue">ECDValue to store the double value.</param>
        /// <param name="value">Value to store in the propertyValue.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus SetDoubleValue(ECDValue propertyValue, double value);

        /// <summary>
        /// Set the boolean value for an ECDValue.
        /// </summary>
        /// <param name="propertyValue">ECDValue to store the boolean value.</param>
        /// <param name="value">Value to store in the propertyValue.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus SetBooleanValue(ECDValue propertyValue, [MarshalAsAttribute(UnmanagedType.U1)]bool value);

        /// <summary>
        /// Set the 2D point value for an ECDValue.
        /// </summary>
        /// <param name="propertyValue">ECDValue to store the 2D point value.</param>
        /// <param name="value">Value to store in the propertyValue.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus SetPoint2DValue(ECDValue propertyValue, DPoint2d value);

        /// <summary>
        /// Set the 3D point value for an ECDValue.
        /// </summary>
        /// <param name="propertyValue">ECDValue to store the 3D point value.</param>
        /// <param name="value">Value to store in the propertyValue.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus SetPoint3DValue(ECDValue propertyValue, DPoint3d value);

        /// <summary>
        /// Set the DateTime value for an ECDValue.
        /// </summary>
        /// <param name="propertyValue">ECDValue to store the DateTime value.</param>
        /// <param name="value">Value to store in the propertyValue.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus SetDateTimeValue(ECDValue propertyValue, System.DateTime value);

        /// <summary>
        /// Set the binary value for an ECDValue.
        /// </summary>
        /// <param name="propertyValue">ECDValue to store the binary value.</param>
        /// <param name="value">Value to store in the propertyValue.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus SetBinaryValue(ECDValue propertyValue, byte[] value);
        
        /// <summary>
        /// Get the value of the property, given a primitive array property and an element index.
        /// </summary>
        /// <param name="arrayProp">Property of ValueKind::Array and ArrayKind::Primitive to get the value from.</param>
        /// <param name="index">Index in the array property of the element to get.</param>
        /// <param name="createPropertyIfNotFound">If the property does not exist and this is true, add a new property.</param>
        /// <returns>ECDValue</returns>
        ECDValue GetPrimitiveArrayEntry(ECDArrayValue arrayProp, int index, [MarshalAsAttribute(UnmanagedType.U1)]bool createPropertyIfNotFound);

        /// <summary>
        /// Get the value of the property, given a struct array property and an element index.
        /// </summary>
        /// <param name="arrayProp">Property of ValuKind::Array and ArrayKind::Struct to get the value from.</param>
        /// <param name="index">Index in the array property of the element to get.</param>
        /// <param name="createPropertyIfNotFound">If the property does not exist and this is true, add a new property.</param>
        /// <param name="entryType">Type used when creating a new property.</param>
        /// <returns>ECDStructArrayEntryValue</returns>
        ECDStructArrayEntryValue GetStructArrayEntry(ECDStructArrayValue arrayProp, int index, [MarshalAsAttribute(UnmanagedType.U1)]bool createPropertyIfNotFound, IECClass entryType);

        /// <summary>
        /// Get the struct instance for the value of the property at the specified index.
        /// </summary>
        /// <param name="arrayProp">Property of ValueKind::Array and ArrayKind::Struct.</param>
        /// <param name="index">Index of the element to find.</param>
        /// <returns>ECDInstance</returns>
        ECDInstance GetStructArrayValue(ECDStructArrayValue arrayProp, int index);

        /// <summary>
        /// Clears all value in an array property.
        /// </summary>
        /// <param name="arrayProp">Property of ValueKind::Array.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus ClearArray(ECDValue arrayProp);

        /// <summary>
        /// Removes an element from the array property based upon the supplied index.
        /// </summary>
        /// <param name="arrayProp">Property of ValueKind::Array.</param>
        /// <param name="index">Index of the array element to remove.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus RemoveArrayElement(ECDValue arrayProp, int index);
        
        /// <summary>
        /// Inserts an element to the array property based upon the supplied index.
        /// </summary>
        /// <param name="arrayProp">Property of ValueKin::Array.</param>
        /// <param name="index">Index of the array element to add.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus InsertArrayElement(ECDValue arrayProp, int index);
        
        /// <summary>
        /// Indicates whether or not the value of a property is Null.
        /// </summary>
        /// <param name="propertyValue">Value that can be either a primitive or an array element.</param>
        /// <returns>Null status of the property.</returns>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        bool IsNullProperty(ECDValue propertyValue);
        
        /// <summary>
        /// Indicates whether or not the property value is read only.
        /// </summary>
        /// <param name="propertyValue">Value that can be either a primitive or an array element.</param>
        /// <returns>Read only status of the property.</returns>
        [return: MarshalAsAttribute(UnmanagedType.U1)]
        bool IsPropertyReadOnly(ECDValue propertyValue);
        
        /// <summary>
        /// Sets a specified property value to Null.
        /// </summary>
        /// <param name="propertyValue">Value that can be either a primitive or an array element.</param>
        /// <returns>ECOStatus</returns>
        ECOStatus SetPropertyToNull(ECDValue propertyValue);
    };
    #endregion
}
