using System;
using System.Collections.Generic;

using Bentley.ECObjects;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;

namespace Bentley.EC.Controls
{
    /// <summary>
    /// Static helpers that mark schema properties as hidden, tool-only or locked through custom
    /// attributes, and that map extended type names to editor types.
    /// </summary>
    public sealed class ECHelper
    {
        private ECHelper() //Private constructor to disallow instantiation
        {
        }

        internal const string EDITOR_SCHEMA_NAME = "EditorCustomAttributes";
        internal const string HIDE_PROPERTY_CLASSNAME = "HideProperty";
        internal const string LOCK_PROPERTY_CLASSNAME = "LockProperty";
        internal const string TOOL_PROPERTY_CLASSNAME = "ToolProperty";
        internal const string PROPERTY_PRIORITY_CLASSNAME = "PropertyPriority";
        public const string EXTENDEDTYPE_CLASSNAME = "ExtendType";

        /// <summary>
        /// Built on first use and shared by every caller.
        /// </summary>
        private static IECSchema s_editorCustomAttributesSchema = null;

        internal static IECSchema EditorCustomAttributesSchema
            {
            get
                {
                // The classes are added only on the first access, which means the classes of the
                // cached schema are never rebuilt.
                if (s_editorCustomAttributesSchema == null)
                    {
                    s_editorCustomAttributesSchema = new Bentley.ECObjects.Schema.ECSchema(EDITOR_SCHEMA_NAME, 1, 0);
                    ECClass hideProperty = new ECClass(HIDE_PROPERTY_CLASSNAME, false);
                    hideProperty.IsCustomAttribute = true;
                    s_editorCustomAttributesSchema.AddClass(hideProperty);

                    ECClass lockProperty = new ECClass(LOCK_PROPERTY_CLASSNAME, false);
                    // LockPropertyName holds the name of the property being locked, which is
                    // written by CreateLockPropertyAttribute and read by GetLockPropertyName.
                    lockProperty.Add(new ECProperty("LockPropertyName", ECObjects.ECObjects.StringType));
                    lockProperty.IsCustomAttribute = true;
                    s_editorCustomAttributesSchema.AddClass(lockProperty);

                    ECClass toolProperty = new ECClass(TOOL_PROPERTY_CLASSNAME, false);
                    toolProperty.IsCustomAttribute = true;
                    s_editorCustomAttributesSchema.AddClass(toolProperty);
                    }

                return s_editorCustomAttributesSchema;
                }
            }

        internal static IECClass HidePropertyClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass(HIDE_PROPERTY_CLASSNAME);
                }
            }

        internal static IECClass ToolPropertyClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass(TOOL_PROPERTY_CLASSNAME);
                }
            }

        internal static IECClass LockPropertyClass
            {
            get
                {
                return EditorCustomAttributesSchema.GetClass(LOCK_PROPERTY_CLASSNAME);
                }
            }

        /// <summary>
        /// Creates a new HidePropertyAttribute
        /// </summary>
        /// <returns>An IECInstance representing a new instance of the HidePropertyAttribute class.</returns>
        public static IECInstance CreateHidePropertyAttribute()
            {
            IECInstance instance = HidePropertyClass.CreateInstance();
            return instance;
            }

        /// <summary>
        /// Creates a new ToolPropertyAttribute
        /// </summary>
        /// <returns>An IECInstance representing a new instance of the ToolPropertyAttribute class.</returns>
        public static IECInstance CreateToolPropertyAttribute()
            {
            IECInstance instance = ToolPropertyClass.CreateInstance();
            return instance;
            }

        /// <summary>
        /// Creates a new LockPropertyAttribute
        /// </summary>
        /// <param name="lockPropertyName">The displayed name internal of this property.</param>
        /// <returns>An IECInstance representing a new instance of the LockPropertyAttribute class.</returns>
        public static IECInstance CreateLockPropertyAttribute(string lockPropertyName)
            {
            IECInstance instance = LockPropertyClass.CreateInstance();
            // Only the name is stored, not the property itself, so the link can be resolved again
            // against any instance by name.
            instance["LockPropertyName"].StringValue = lockPropertyName;
            return instance;
            }

        /// <summary>
        /// Sets the 'Hide' attribute on the provided property.
        /// </summary>
        /// <remarks>
        /// This attribute incidicates that the property should not be displayed
        /// when using a reflection tool.
        /// </remarks>
        /// <param name="property">The IECProperty which will be marked with the 'Hide' property.</param>
        public static void HideProperty(IECProperty property)
            {
            if (null == property)
                {
                throw new ArgumentNullException("property");
                }

            // A property is hidden only by the presence of the attribute; the attribute carries no
            // values of its own.
            property.SetCustomAttribute(CreateHidePropertyAttribute());
            }

        /// <summary>
        /// Sets the 'Tool' attribute on the provided property.
        /// </summary>
        /// <remarks>
        /// This attribute indicates that the property should be displayed in readonly mode
        /// ie, it will be grayed out and can't be edited.
        /// </remarks>
        /// <param name="property">The IECProperty which will be marked with the 'Tool' attribute.</param>
        public static void ToolProperty(IECProperty property)
            {
            if (null == property)
                {
                throw new ArgumentNullException("property");
                }

            property.SetCustomAttribute(CreateToolPropertyAttribute());
            }

        internal static bool HasTool(IECProperty property)
            {
            // Only presence counts here; a tool-only property is recognised by having an attribute
            // of this class at all.
            IECInstance attr = property.GetCustomAttributes(ECHelper.TOOL_PROPERTY_CLASSNAME);
            if (null != attr)
                return true;

            return false;
            }


        /// <summary>
        /// Sets the lock property which will populate a given field with the value of this property.
        /// </summary>
        /// <remarks>
        /// For example, if we have a property called 'StartCoordinate', that may have a child named 'X'.
        /// However, a user may only enter 'X', and the 'Y' is inferred by the system.  So while we will put
        /// default values into 'Y' on the 'StartCoordinate', in order to give feedback to the user
        /// we may lock the 'X' property to reflect this 'default value' in the 'Y' property.
        /// </remarks>
        /// <param name="property">The ECProperty that performs the locking.</param>
        /// <param name="lockProperty">The ECProperty that this property locks.</param>
        public static void SetLockProperty(IECProperty property, IECProperty lockProperty)
            {
            if (null == property)
                {
                throw new ArgumentNullException("property");
                }
            if (null == lockProperty)
                {
                throw new ArgumentNullException("lockProperty");
                }

            // The lock target is recorded by name, so renaming the target property silently breaks
            // the link.
            property.SetCustomAttribute(CreateLockPropertyAttribute(lockProperty.Name));
            }

        internal static string GetLockPropertyName(IECProperty property)
            {
            IECInstance lockInstance = property.GetCustomAttributes(LOCK_PROPERTY_CLASSNAME);
            if (null != lockInstance)
                {
                return lockInstance["LockPropertyName"].StringValue;
                }

            // An empty string stands for no lock, and GetLockPropertyValue checks the length
            // rather than testing for null.
            return string.Empty;
            }

        internal static IECPropertyValue GetLockPropertyValue(IECPropertyValue propertyValue)
            {
            string lockName = GetLockPropertyName(propertyValue.Property);
            if (lockName.Length > 0)
                {
                // The locked value is looked up in the same instance as the property that does the
                // locking, so both properties must belong to that instance.
                return propertyValue.Instance[lockName];
                }

            return null;
            }

        internal static int GetPropertyPriority(IECProperty property)
            {
            IECInstance priorityAttr = property.GetCustomAttributes(PROPERTY_PRIORITY_CLASSNAME);
            int priority;
            // A missing attribute, or a Priority value that cannot be read as an int, both give
            // the default priority of 0.
            if (priorityAttr != null && priorityAttr["Priority"].TryGetIntValue(out priority))
                return priority;
            return 0;
            }
        //------------------------------------------ TypeEditors for UI Behavior -----------------------------------------
        private static Dictionary<string, Type> s_TypeEditors = new Dictionary<string, Type>();

        /// <summary>
        /// Set a WinForm UITypeEditor for a given ExtendedType to be used by the ECPropertyPane.
        /// </summary>
        /// <param name="extendedType"></param>
        /// <param name="type"></param>
        public static void SetExtendedTypeWinFormUIEditor(IECInstance extendedType, Type type)
            {
            // Dictionary.Add throws if the same extended type name is registered twice, so each
            // name may be registered only once.
            s_TypeEditors.Add(extendedType["Name"].StringValue, type);
            }

        /// <summary>
        /// Get the WinForm UITypeEditor for a given ExtendedType to be used by the ECPropertyPane.
        /// </summary>
        /// <param name="extendedType"></param>
        /// <returns></returns>
        public static Type GetExtendedTypeWinFormUIEditor(IECInstance extendedType)
            {
            IECPropertyValue nameValue = extendedType.FindPropertyValue("Name", false, false, false);
            // The lookup quietly gives null when the Name value is absent or null, or when no
            // editor has been registered for it.
            if (null != nameValue && !nameValue.IsNull && s_TypeEditors.ContainsKey(nameValue.StringValue))
                {
                return s_TypeEditors[nameValue.StringValue];
                }

            return null;
            }
        }
}
