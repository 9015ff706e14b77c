/*
 * Holds the pointer persistence and bidirectional-traversal settings of a relationship class
 * custom attribute, plus any further options as text. Every option, typed or not, is kept in
 * m_options as a string. SetValueOfECCustomAttribute writes each entry to the attribute instance.
 * PopulateFromECCustomAttribute parses the two typed properties into fields and records every
 * property's text. The typed fields back the two getters.
 */
using System.Collections.Generic;
using Bentley.ECObjects.Instance;
using Bentley.Exceptions;
using Bentley.ECObjects.Schema;
using System.Globalization;

namespace Bentley.ECObjects.Standards
    {
    public class DgnECRelationshipOptions : EncapsulatedECCustomAttribute<IECRelationshipClass, DgnECRelationshipOptions>
        {
        private const string POINTER_PERSISTENCE_PROPERTY_NAME = "PointerPersistence";
        private const string BIDIRECTIONALLY_TRAVERSABLE_PROPERTY_NAME = "BidirectionallyTraversable";
        PointerPersistence m_pointerPersistence;
        bool m_bidirectionallyTraversable;

        public DgnECRelationshipOptions () : this (PointerPersistence.BothEnds, false, null)
            {
            }

        public DgnECRelationshipOptions (PointerPersistence pointerPersistence, bool bidirectionallyTraversable) : this (pointerPersistence, bidirectionallyTraversable, null)
            {
            }

        /// <summary>
        /// Maps each option name to its text value, and the constructor body fills it.
        /// </summary>
        private IDictionary<string, string> m_options = new Dictionary<string, string> ();

        public DgnECRelationshipOptions (PointerPersistence pointerPersistence, bool bidirectionallyTraversable, IDictionary<string, string> otherDisplayOptions)
            {
            this.m_pointerPersistence = pointerPersistence;
            this.m_bidirectionallyTraversable = bidirectionallyTraversable;
            // The enum is stored as its integer in invariant form and the bool as "True" or
            // "False", which PopulateFromECCustomAttribute can parse back.
            this.m_options[POINTER_PERSISTENCE_PROPERTY_NAME] = ((int)pointerPersistence).ToString (CultureInfo.InvariantCulture);
            this.m_options[BIDIRECTIONALLY_TRAVERSABLE_PROPERTY_NAME] = bidirectionallyTraversable.ToString (CultureInfo.InvariantCulture);
            if (null == otherDisplayOptions)
                return;
            // Extra options are added after the two typed ones, so a matching key replaces their
            // stored text while the typed fields keep the constructor arguments.
            foreach (string key in otherDisplayOptions.Keys)
                {
                this.m_options[key] = otherDisplayOptions[key];
                }
            }

        protected override void SetValueOfECCustomAttribute (IECInstance customAttributeInstance)
            {
            // Every key must exist as a local property of the attribute's class. The first key
            // that does not raises the exception returned by ThrowingPolicy.Apply, possibly after
            // earlier options were already written.
            foreach (string optionName in m_options.Keys)
                {
                if (null != customAttributeInstance.ClassDefinition.FindLocalProperty (optionName))
                    customAttributeInstance.SetAsString (optionName, m_options[optionName]);
                else
                    throw ThrowingPolicy.Apply (new ProgrammerException ("Option (" + optionName + ") does not exist in DgnECRelationshipOptions ECClass"));
                }
            }

        protected override void PopulateFromECCustomAttribute (IECRelationshipClass customAttributeHolder, IECInstance customAttributeInstance)
            {
            foreach (IECPropertyValue value in customAttributeInstance)
                {
                string optionName = value.Property.Name;
                if (optionName == POINTER_PERSISTENCE_PROPERTY_NAME)
                    {
                    // The value is reset first, so a null or unparseable value leaves BothEnds,
                    // and a parsed integer is cast to the enum as is.
                    this.m_pointerPersistence = PointerPersistence.BothEnds;
                    if (!value.IsNull)
                        {
                        int foundValue = 0;
                        if (int.TryParse (value.StringValue, out foundValue))
                            this.m_pointerPersistence = (PointerPersistence)foundValue;
                        }
                    }
                if (optionName == BIDIRECTIONALLY_TRAVERSABLE_PROPERTY_NAME)
                    {
                    // A null value, or text that bool.TryParse rejects such as "yes", gives false,
                    // while "true" in any letter case gives true.
                    if (value.IsNull || !bool.TryParse (value.StringValue, out this.m_bidirectionallyTraversable))
                        this.m_bidirectionallyTraversable = false;
                    }
                // This runs for every property, known or not, so a later
                // SetValueOfECCustomAttribute writes them all back, and the stored text may be
                // null.
                this.m_options[optionName] = value.StringValue;
                }
            }

        public PointerPersistence PointerPersistence
            {
            get { return this.m_pointerPersistence; }
            }

        public bool BidirectionallyTraversable
            {
            get { return this.m_bidirectionallyTraversable; }
            }
        }
    }
