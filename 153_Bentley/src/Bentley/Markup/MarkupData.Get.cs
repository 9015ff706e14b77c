using System;
using InstStore = Bentley.ECObjects.Instance;

namespace Bentley.Markup
{
public partial class MarkupData
{
    // The readers that pair the Set*Property writers: a null property reads as null.
    internal string GetStringProperty (string propertyName)
    {
        InstStore.IECPropertyValue propertyVal = GetPropertyValue(propertyName);
        return propertyVal.IsNull ? null : propertyVal.StringValue;
    }

    internal ValueType /*DateTime*/ GetDateTimeProperty (string propertyName)
    {
        InstStore.IECPropertyValue propertyVal = GetPropertyValue(propertyName);
        return propertyVal.IsNull ? null : (ValueType)propertyVal.NativeValue;
    }

    internal ValueType /*DPoint3d*/ GetDPoint3dProperty (string propertyName)
    {
        InstStore.IECPropertyValue propertyVal = GetPropertyValue(propertyName);
        return propertyVal.IsNull ? null : (ValueType)propertyVal.NativeValue;
    }

    // User names (assignee, reviewer, approver, creator) are stored as the names given.
    internal string GetUsernameStringProperty (string propertyName)
    {
        return GetStringProperty(propertyName);
    }

    internal void SetUsernameStringProperty (string propertyName, string userName)
    {
        SetStringProperty(propertyName, userName);
    }
}
}
