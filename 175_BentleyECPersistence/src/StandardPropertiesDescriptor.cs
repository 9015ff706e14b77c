using System;
using System.Reflection;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Persistence
    {
    /// <summary>
    /// Marks a descriptor property with the type that the class property it names is expected to have.
    /// </summary>
    [AttributeUsage (AttributeTargets.Property)]
    public sealed class ExpectedTypeAttribute : Attribute
        {
        public ExpectedTypeAttribute (string typeName)
            {
            TypeName = typeName;
            }

        public string TypeName { get; private set; }
        }

    /// <summary>
    /// Base of the descriptors that tell, for a class carrying one of the standard-properties custom
    /// attributes, which of its properties plays each standard role. Each [ExpectedType] property of a
    /// descriptor holds the name of a class property, read from the custom attribute's value of the
    /// same name; a role stays null when the attribute names nothing or the class lacks that property.
    /// </summary>
    public abstract class StandardPropertiesDescriptor
        {
        /// <summary>True when the class names a property for at least one role.</summary>
        public bool HasValues
            {
            get
                {
                foreach (PropertyInfo role in RoleProperties (GetType ()))
                    if (null != role.GetValue (this, null))
                        return true;
                return false;
                }
            }

        protected static void SetECClassPropertyNamesInDescriptor (IECClass ecClass, IECInstance customAttribute, StandardPropertiesDescriptor descriptor)
            {
            foreach (PropertyInfo role in RoleProperties (descriptor.GetType ()))
                {
                IECPropertyValue value = customAttribute.FindPropertyValue (role.Name, false, false, false);
                if (null == value || value.IsNull || string.IsNullOrEmpty (value.StringValue))
                    continue;

                string classPropertyName = value.StringValue;
                if (null != ecClass[classPropertyName])
                    role.SetValue (descriptor, classPropertyName, null);
                }
            }

        private static System.Collections.Generic.IEnumerable<PropertyInfo> RoleProperties (Type descriptorType)
            {
            foreach (PropertyInfo property in descriptorType.GetProperties (BindingFlags.Instance | BindingFlags.Public))
                if (property.IsDefined (typeof (ExpectedTypeAttribute), true))
                    yield return property;
            }
        }

    /// <summary>
    /// The properties of a file-backed class that hold the file's name, size, dates and attributes
    /// (custom attribute "FileDependentProperties").
    /// </summary>
    public class FilePropertiesDescriptor : StandardPropertiesDescriptor
        {
        [ExpectedType ("System.String")]
        public string FileName { get; internal set; }

        [ExpectedType ("System.Int64")]
        public string FileSize { get; internal set; }

        [ExpectedType ("System.DateTime")]
        public string DateCreated { get; internal set; }

        [ExpectedType ("System.DateTime")]
        public string DateModified { get; internal set; }

        [ExpectedType ("System.Boolean")]
        public string IsReadOnly { get; internal set; }

        [ExpectedType ("System.Boolean")]
        public string IsHidden { get; internal set; }

        /// <summary>Null when the class lacks the custom attribute.</summary>
        internal static FilePropertiesDescriptor GetStandardProperties (IECClass ecClass)
            {
            IECInstance customAttribute = ecClass.GetCustomAttributes (StandardPropertiesHelper.CustomAttributeFileProperties);
            if (null == customAttribute)
                return null;

            FilePropertiesDescriptor standardProperties = new FilePropertiesDescriptor ();
            SetECClassPropertyNamesInDescriptor (ecClass, customAttribute, standardProperties);
            return standardProperties;
            }

        private FilePropertiesDescriptor ()
            {
            }
        }

    /// <summary>
    /// The properties of a folder-backed class that hold the folder's name, dates and hidden flag
    /// (custom attribute "FolderDependentProperties").
    /// </summary>
    public class FolderPropertiesDescriptor : StandardPropertiesDescriptor
        {
        [ExpectedType ("System.String")]
        public string FolderName { get; internal set; }

        [ExpectedType ("System.DateTime")]
        public string DateCreated { get; internal set; }

        [ExpectedType ("System.DateTime")]
        public string DateModified { get; internal set; }

        [ExpectedType ("System.Boolean")]
        public string IsHidden { get; internal set; }

        /// <summary>Null when the class lacks the custom attribute.</summary>
        internal static FolderPropertiesDescriptor GetStandardProperties (IECClass ecClass)
            {
            IECInstance customAttribute = ecClass.GetCustomAttributes (StandardPropertiesHelper.CustomAttributeFolderProperties);
            if (null == customAttribute)
                return null;

            FolderPropertiesDescriptor standardProperties = new FolderPropertiesDescriptor ();
            SetECClassPropertyNamesInDescriptor (ecClass, customAttribute, standardProperties);
            return standardProperties;
            }

        private FolderPropertiesDescriptor ()
            {
            }
        }
    }
