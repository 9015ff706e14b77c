#pragma warning disable 1591

namespace Bentley.Update.Data
{
    /// <summary>
    /// No Metadata Documentation available.
    /// </summary>
    [global::System.Data.Objects.DataClasses.EdmEntityTypeAttribute(NamespaceName="Bentley.Upate.DB", Name="SettingAttribute")]
    [global::System.Runtime.Serialization.DataContractAttribute(IsReference=true)]
    [global::System.Serializable()]
    public class SettingAttribute : global::System.Data.Objects.DataClasses.EntityObject
    {
        #region Factory Method
    
        /// <summary>
        /// Create a new SettingAttribute object.
        /// </summary>
        /// <param name="key">Initial value of the Key property.</param>
        public static SettingAttribute CreateSettingAttribute(string key)
        {
            // Only Key is set here, so a new instance starts with StringValue and IntValue both
            // null.
            SettingAttribute settingAttribute = new SettingAttribute();
            settingAttribute.Key = key;
            return settingAttribute;
        }

        #endregion
        #region Primitive Properties
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=true, IsNullable=false)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string Key
        {
            get
            {
                return _Key;
            }
            set
            {
                // Assigning the current key again returns without notifying, so an unchanged key
                // is not marked as modified.
                if (_Key != value)
                {
                    // The changing and changed reports must bracket the assignment, because the
                    // tracker captures the old value before it is overwritten.
                    ReportPropertyChanging("Key");
                    // Passing false for nullability makes SetValidValue reject null, which matches
                    // the key column being non-nullable.
                    _Key = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, false, "Key");
                    ReportPropertyChanged("Key");
                }
            }
        }
        private string _Key;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public string StringValue
        {
            get
            {
                return _StringValue;
            }
            set
            {
                // This setter has no equality check, unlike Key, so assigning the same string
                // still reports a change.
                ReportPropertyChanging("StringValue");
                // Passing true lets null through, leaving the setting without a string value.
                _StringValue = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, true, "StringValue");
                ReportPropertyChanged("StringValue");
            }
        }
        private string _StringValue;
    
        /// <summary>
        /// No Metadata Documentation available.
        /// </summary>
        [global::System.Data.Objects.DataClasses.EdmScalarPropertyAttribute(EntityKeyProperty=false, IsNullable=true)]
        [global::System.Runtime.Serialization.DataMemberAttribute()]
        public global::System.Nullable<long> IntValue
        {
            get
            {
                return _IntValue;
            }
            set
            {
                ReportPropertyChanging("IntValue");
                // The nullable-long overload accepts null, so a setting can hold a string, a
                // number, both or neither.
                _IntValue = global::System.Data.Objects.DataClasses.StructuralObject.SetValidValue(value, "IntValue");
                ReportPropertyChanged("IntValue");
            }
        }
        private global::System.Nullable<long> _IntValue;

        #endregion
    
    }
}
#pragma warning restore 1591
