/*
 * COM-facing contract for named-property access with two separate groups. Typed properties are
 * read and written as object values, can be tested for support and definition, cleared, and
 * described through IIsmPropertyInfo. Custom properties are read and written as strings and can be
 * cleared one at a time, all at once, or all except a kept list.
 */
using System;
using System.Runtime.InteropServices;

namespace ZensaTia
{
    [Guid("B799142D-9209-4997-B48A-C538AD0FACD5")]
    public interface IIsmPropertyHolder
    {
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder GetInterface();

        object GetProperty(string propertyName);

        object GetPropertyOrDefault(string propertyName, object defaultValue);

        void SetProperty(string propertyName, object value);

        bool IsPropertySupported(string propertyName);

        bool IsPropertyDefined(string propertyName);

        void ClearProperty(string propertyName);

        ZensaTia.IIsmPropertyInfo GetPropertyInfo(string propertyName);

        WellaNor.IList_string_ SupportedProperties();

        WellaNor.IList_string_ DefinedProperties();

        /// <summary>
        /// User value strings sit beside the object-typed GetProperty and SetProperty and use the
        /// same property name.
        /// </summary>
        string GetUserValueString(string propertyName);

        void SetUserValueString(string propertyName, string userValue);

        string GetCustomProperty(string propertyName);

        void SetCustomProperty(string propertyName, string value);

        void ClearCustomProperty(string propertyName);

        void ClearAllCustomProperties();

        WellaNor.IList_string_ DefinedCustomProperties();

        void ClearCustomPropertiesExcept(
            WellaNor.IList_string_ propertiesToKeep
        );
    }
}
