/*
 * Keeps a ShowAtTopLevel flag plus arbitrary named text options for a custom attribute. All
 * options live as strings in m_options. SetValueOfECCustomAttribute writes each one to the
 * instance, PopulateFromECCustomAttribute parses the flag and records every property's text, and
 * GetSpecifiedDisplayOption looks an option up by name.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Standards
    {
    public class ItemsBrowserTreePresentation : EncapsulatedECCustomAttribute<IExtensibleMetadata, ItemsBrowserTreePresentation>
        {
        /// <summary>
        /// Custom attribute name for encapsulation -> ItemsBrowserTreePresentation
        /// </summary>
        public const string ItemsBrowserTreePresentationCustomAttributeName = "ItemsBrowserTreePresentation";
        /// <summary>
        /// Property Name in Custom Attribute for whether class nodes show up at the top level
        /// </summary>
        public const string ShowAtTopLevelPropertyName = "ShowAtTopLevel";

        public ItemsBrowserTreePresentation () : this (true, null)
            {
            }

        public ItemsBrowserTreePresentation (bool showAtTopLevel) : this (showAtTopLevel, null)
            {
            }

        private IDictionary<string, string> m_options = new Dictionary<string, string> ();
        /// <summary>
        /// The flag stays true unless a constructor argument or a parseable stored value sets it
        /// otherwise.
        /// </summary>
        private bool m_showAtTopLevel = true;

        public ItemsBrowserTreePresentation (bool showAtTopLevel, IDictionary<string, string> otherOptions)
            {
            this.m_showAtTopLevel = showAtTopLevel;
            // bool.ToString gives "True" or "False", which bool.TryParse reads back, and an extra
            // option with the same key can replace this text.
            this.m_options[ShowAtTopLevelPropertyName] = showAtTopLevel.ToString ();
            if (null == otherOptions)
                return;
            foreach (string key in otherOptions.Keys)
                {
                this.m_options[key] = otherOptions[key];
                }
            }

        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            foreach (string optionName in m_options.Keys)
                {
                // An option name absent from the attribute class's local properties raises the
                // exception returned by ThrowingPolicy.Apply.
                if (null != customAttributeInstance.ClassDefinition.FindLocalProperty (optionName))
                    customAttributeInstance.SetAsString (optionName, m_options[optionName]);
                else
                    throw ThrowingPolicy.Apply (new ProgrammerException ("Presentation option (" + optionName + ") does not exist in " + ItemsBrowserTreePresentationCustomAttributeName + " ECClass"));
                }
            }

        protected override void PopulateFromECCustomAttribute (IExtensibleMetadata customAttributeHolder, IECInstance customAttributeInstance)
            {
            foreach (IECPropertyValue value in customAttributeInstance)
                {
                string optionName = value.Property.Name;
                // Null or empty text leaves the flag unchanged, while any other text that does not
                // parse as a bool sets it to true.
                if (optionName == ShowAtTopLevelPropertyName && !value.IsNull && !string.IsNullOrEmpty(value.StringValue))
                    {
                    if (value.IsNull || !bool.TryParse (value.StringValue, out this.m_showAtTopLevel))
                        this.m_showAtTopLevel = true;
                    }
                // Every property, including ShowAtTopLevel, is recorded as text, which may be
                // null.
                this.m_options[optionName] = value.StringValue;
                }
            }

        public bool ShowAtTopLevel
            {
            get { return m_showAtTopLevel; }
            }

        public string GetSpecifiedDisplayOption (string optionName)
            {
            string displayOption;
            // The method returns null both when the name is absent and when the stored text is
            // null, and a null name makes TryGetValue throw ArgumentNullException.
            if (m_options.TryGetValue (optionName, out displayOption))
                {
                return displayOption;
                }
            return null;
            }
        }
    }
