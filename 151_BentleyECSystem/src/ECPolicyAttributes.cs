using System;

namespace Bentley.ECSystem
{
    /// <summary>
    /// Marks a specific public property or field of a PolicyAssertion type as being policy assertion.
    ///
    /// This is used to get around the following limitation:
    /// 
    /// "Unfortunately DataContractAttribute cannot apply to both fields and properties so a hybrid of the 2 has to be chosen."
    /// 
    /// This means that if one wishes to use properties instead of fields, the following should be defined:
    /// 
    /// 1. On the PolicyAssertion type, define a string name that represents the name of the DataMember for setting the
    /// serialized property. This is necessary, because while DataContractAttribute cannot be applied to a field AND
    /// a property it can be applied to both simultaneously if a unique name can be defined to serialize.
    /// This meant that there were two options:
    /// a) Compact files with fields (short names).
    /// or
    /// b) Verbose files with properties (vebose names).
    /// 
    /// This decision was unacceptable because it would create an incompatibility among other possibilities.
    /// 
    /// In order to deal with this, we have defined a new attribute as follows and have marked the property with both the DataMemberAttribute
    /// andthis new attribute. In addition, we have marked the class with the ECPolicyAssertionNamesAttribute, which identifies names to support
    /// writing.
    /// </summary>
    [AttributeUsage(AttributeTargets.Property)]
    public sealed class ECPolicyAssertionAttribute : Attribute
    {
    }

    /// <summary>
    /// Attribute marks a PolicyAssertion type as supporting properties instead of fields and indicates what DataMember names
    /// must be used to serialize individual ECPolicyAssertionAttribute supported properties.
    /// </summary>
    [AttributeUsage(AttributeTargets.Class)]
    public sealed class ECPolicyAssertionNamesAttribute : Attribute
    {
    }
}
