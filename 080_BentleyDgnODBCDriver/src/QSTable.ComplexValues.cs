using Bentley.ECObjects.Instance;

namespace Bentley.DgnODBCDriver
{
    partial class QSTable
    {
        /// <summary>
        /// The text of a struct or array value, its members joined with " | " (see GetStructString); a primitive
        /// value gives its own text, and a null value null.
        /// </summary>
        private string GetComplexValueString(IECPropertyValue propertyValue)
        {
            if (propertyValue.IsArray || propertyValue.IsStruct)
                return GetStructString(propertyValue);
            object value;
            propertyValue.TryGetNativeValue(out value);
            return value == null ? null : value.ToString();
        }
    }
}
