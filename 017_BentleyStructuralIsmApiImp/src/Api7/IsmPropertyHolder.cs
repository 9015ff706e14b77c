using System;
using System.Collections.Generic;
using System.Linq;
using Api_5_0 = Bentley.Structural.Ism.Api_5_0;
using Api_7_0 = Bentley.Structural.Ism.Api_7_0;

namespace Bentley.Structural.Ism.ApiImp
{
    // The ISM 7.0 interfaces of this class, for the COM wrapper of 7.0 (016): a 7.0 member that 5.0 has under the
    // same name and shape is the 5.0 one; one that 5.0 lacks is not implemented.
    public partial class IsmPropertyHolder : Api_7_0.IIsmPropertyHolder
    {
        object Api_7_0.IIsmPropertyHolder.GetProperty(string propertyName) { var r = ((Api_5_0.IIsmPropertyHolder)this).GetProperty(propertyName); return r; }
        object Api_7_0.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue) { var r = ((Api_5_0.IIsmPropertyHolder)this).GetPropertyOrDefault(propertyName, defaultValue); return r; }
        void Api_7_0.IIsmPropertyHolder.SetProperty(string propertyName, object value) { ((Api_5_0.IIsmPropertyHolder)this).SetProperty(propertyName, value); }
        bool Api_7_0.IIsmPropertyHolder.IsPropertySupported(string propertyName) { var r = ((Api_5_0.IIsmPropertyHolder)this).IsPropertySupported(propertyName); return r; }
        bool Api_7_0.IIsmPropertyHolder.IsPropertyDefined(string propertyName) { var r = ((Api_5_0.IIsmPropertyHolder)this).IsPropertyDefined(propertyName); return r; }
        void Api_7_0.IIsmPropertyHolder.ClearProperty(string propertyName) { ((Api_5_0.IIsmPropertyHolder)this).ClearProperty(propertyName); }
        Api_7_0.IIsmPropertyInfo Api_7_0.IIsmPropertyHolder.GetPropertyInfo(string propertyName) { var r = ((Api_5_0.IIsmPropertyHolder)this).GetPropertyInfo(propertyName); return (Api_7_0.IIsmPropertyInfo)r; }
        IList<string> Api_7_0.IIsmPropertyHolder.SupportedProperties() { var r = ((Api_5_0.IIsmPropertyHolder)this).SupportedProperties(); return r; }
        IList<string> Api_7_0.IIsmPropertyHolder.DefinedProperties() { var r = ((Api_5_0.IIsmPropertyHolder)this).DefinedProperties(); return r; }
        string Api_7_0.IIsmPropertyHolder.GetUserValueString(string propertyName) { var r = ((Api_5_0.IIsmPropertyHolder)this).GetUserValueString(propertyName); return r; }
        void Api_7_0.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue) { ((Api_5_0.IIsmPropertyHolder)this).SetUserValueString(propertyName, userValue); }
        string Api_7_0.IIsmPropertyHolder.GetCustomProperty(string propertyName) { var r = ((Api_5_0.IIsmPropertyHolder)this).GetCustomProperty(propertyName); return r; }
        void Api_7_0.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value) { ((Api_5_0.IIsmPropertyHolder)this).SetCustomProperty(propertyName, value); }
        void Api_7_0.IIsmPropertyHolder.ClearCustomProperty(string propertyName) { ((Api_5_0.IIsmPropertyHolder)this).ClearCustomProperty(propertyName); }
        void Api_7_0.IIsmPropertyHolder.ClearAllCustomProperties() { ((Api_5_0.IIsmPropertyHolder)this).ClearAllCustomProperties(); }
        IList<string> Api_7_0.IIsmPropertyHolder.DefinedCustomProperties() { var r = ((Api_5_0.IIsmPropertyHolder)this).DefinedCustomProperties(); return r; }
        void Api_7_0.IIsmPropertyHolder.ClearCustomPropertiesExcept(IList<string> propertiesToKeep) { ((Api_5_0.IIsmPropertyHolder)this).ClearCustomPropertiesExcept(propertiesToKeep); }
    }
}
