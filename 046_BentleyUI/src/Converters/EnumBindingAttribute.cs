using System;
using System.ComponentModel;
using System.Globalization;
using System.Resources;
using System.Runtime.InteropServices;

namespace Bentley.UI.Converters
{
    /// <summary>
    /// Attribute used to describe an Enum in support of <see cref="EnumToFriendlyNameConverter"/>.
    /// </summary>
	[ComVisible(false)]
    [AttributeUsage(AttributeTargets.All, Inherited = false, AllowMultiple = true)]
    public sealed class EnumBindingAttribute : DescriptionAttribute
    {
        private readonly Type m_resourcesType;

        /// <summary>
        /// Indicates whether the description values has been attempted to be resolved
        /// as an embedded resource already.
        /// </summary>
        private bool m_isLocalized;

        /// <summary>
        /// Initializes a new instance of the <see cref="EnumBindingAttribute" /> class with the
        /// display name stored within a subordinate resource file.
        /// </summary>
        /// <param name="description">The key within the resource file containing the enum description.</param>
        /// <param name="resourcesType">The main resources type that will contain the embedded resource manager.</param>
        public EnumBindingAttribute(string description, Type resourcesType)
            : base(description)
        {
            this.m_resourcesType = resourcesType;
        }

        /// <summary>
        /// Gets the description stored in this attribute used for display on the UI.
        /// </summary>
        public override string Description
        {
            get
            {
                if (!this.m_isLocalized)
                {
                    // The resources type must expose a static ResourceManager property, as
                    // generated resource classes do. Otherwise InvokeMember throws, and a null
                    // type throws before that.
                    var manager =
                        this.m_resourcesType.InvokeMember("ResourceManager",
                                     System.Reflection.BindingFlags.Static | System.Reflection.BindingFlags.Public |
                                     System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.GetProperty,
                                         null, null, new object[0], CultureInfo.CurrentCulture) as ResourceManager;

                    // This is set before the key is replaced, so the translated text is never
                    // looked up again as a key. A later culture change does not affect this
                    // attribute instance.
                    this.m_isLocalized = true;
                    if (manager != null)
                    {
                        // GetString returns null for a missing key, and the converter then shows
                        // the enum member name.
                        this.DescriptionValue = manager.GetString(this.DescriptionValue);
                    }
                }

                return this.DescriptionValue;
            }
        }

        /// <summary>
        /// Gets the type containing the embedded resource manager.
        /// </summary>
        public Type ResourcesType
        {
            get { return this.m_resourcesType; }
        }
    }
}
