using System;
using System.Collections.Generic;
using System.Globalization;

using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.Exceptions;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// Custom Attribute for relationships in a DgnFile
    /// </summary>
    /// <remarks>
    /// Options are available to add additional options, these options will be searched for by name and type on the
    /// custom attribute class, optional classes are set by <see cref="SetOptionalClassAccessor"/>.
    /// </remarks>
    public class DgnECRelationshipOptions : EncapsulatedECCustomAttribute<IECRelationshipClass, DgnECRelationshipOptions>
        {
        /// <summary>
        /// These names must match the properties on the DgnECRelationshipOptions attribute class;
        /// the last two are read only and are never written by the constructors.
        /// </summary>
        private const string POINTER_PERSISTENCE_PROPERTY_NAME = "PointerPersistence";
        private const string BIDIRECTIONALLY_TRAVERSABLE_PROPERTY_NAME = "BidirectionallyTraversable";
        private const string SAME_FILE_DIFFERENT_MODEL_BACK_POINTER = "SameFileDifferentModelBackPointer";
        private const string USE_NEW_LOCALKEY_PERSISTENCE = "UseNewLocalKeyPersistence";

        private PointerPersistence m_pointerPersistence;
        private bool m_bidirectionallyTraversable;
        private bool m_sameFileDifferentModelBackPointer;
        private bool m_useNewLocalKeyPersistence;
        /// <summary>
        /// Construct an empty DgnECRelationshipOptions, defaults the PointerPersistence property to PointerPersistence.BothEnds 
        /// and BidirectionallyTraversable to false.
        /// </summary>
        public DgnECRelationshipOptions ()
            : this (PointerPersistence.BothEnds, false, null)
            {
            }

        /// <summary>
        /// Construct an DgnECRelationshipOptions with a PointerPersistence and BidirectionallyTraversable indication.
        /// </summary>
        /// <param name="pointerPersistence"></param>
        /// <param name="bidirectionallyTraversable"></param>
        public DgnECRelationshipOptions(PointerPersistence pointerPersistence, bool bidirectionallyTraversable)
            : this(pointerPersistence, bidirectionallyTraversable, null)
            {
            }

        /// <summary>
        /// Holds the strings written to the attribute instance, keyed by property name.
        /// </summary>
        private IDictionary<string,string> m_options = new Dictionary<string, string> ();
        /// <summary>
        /// Construct a DgnECRelationshipOptions with a PointerPersistence and BidirectionallyTraversable indication and additional options to be 
        /// populated into the custom attribute instance.
        /// </summary>
        /// <param name="pointerPersistence"></param>
        /// <param name="bidirectionallyTraversable"></param>
        /// <param name="otherDisplayOptions"></param>
        /// <seealso cref="SetOptionalClassAccessor"/>
        public DgnECRelationshipOptions(PointerPersistence pointerPersistence, bool bidirectionallyTraversable, IDictionary<string,string> otherDisplayOptions)
            {
            m_pointerPersistence = pointerPersistence;
            m_bidirectionallyTraversable = bidirectionallyTraversable;

            // PointerPersistence is stored as its integer value in invariant culture so the read
            // path can parse it back with int.TryParse.
            m_options[POINTER_PERSISTENCE_PROPERTY_NAME] = ((int)pointerPersistence).ToString (CultureInfo.InvariantCulture);
            m_options[BIDIRECTIONALLY_TRAVERSABLE_PROPERTY_NAME] = bidirectionallyTraversable.ToString (CultureInfo.InvariantCulture);

            // A null dictionary means no extra options. Extras are copied last, so a
            // PointerPersistence or BidirectionallyTraversable key in them replaces the string
            // written but not the typed field.
            if (otherDisplayOptions == null)
                return;

            foreach (string key in otherDisplayOptions.Keys)
                {
                m_options[key] = otherDisplayOptions[key];
                }

            }

        /// <summary>
        /// Set the values of the properties in the custom attribute instance
        /// </summary>
        /// <param name="customAttributeInstance"></param>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            IECProperty prop;
            // Each key must be a local property of the attribute class, otherwise this throws
            // partway through.
            foreach(string name in m_options.Keys)
                {
                prop = customAttributeInstance.ClassDefinition.FindLocalProperty(name);
                if (prop != null)
                    {
                    customAttributeInstance.SetAsString (name, m_options[name]);
                    }
                else
                    {
                    throw ThrowingPolicy.Apply (new ProgrammerException ("Option (" + name + ") does not exist in DgnECRelationshipOptions ECClass"));
                    }
                }
            }

        /// <summary>
        /// Internal constructor from custom attribute
        /// </summary>
        /// <param name="customAttributeHolder">Custom attribute holder</param>
        /// <param name="customAttributeInstance">Custom attribute instance</param>
        protected override void PopulateFromECCustomAttribute(IECRelationshipClass customAttributeHolder, IECInstance customAttributeInstance)
            {
            string propertyName;
            foreach (IECPropertyValue propertyValue in customAttributeInstance)
                {
                propertyName = propertyValue.Property.Name;

                if (propertyName == POINTER_PERSISTENCE_PROPERTY_NAME)
                    {
                    // A null or non-integer value gives BothEnds. An integer outside the enum's
                    // defined values is cast as it is, without checking.
                    m_pointerPersistence = PointerPersistence.BothEnds;
                    if (!propertyValue.IsNull)
                        {
                        int value = 0;
                        if (int.TryParse (propertyValue.StringValue, out value))
                            {
                            m_pointerPersistence = (PointerPersistence)value;
                            }
                        }
                    }

                if (propertyName == BIDIRECTIONALLY_TRAVERSABLE_PROPERTY_NAME)
                    {
                    // A null value or a string bool.TryParse rejects gives false. TryParse writes
                    // the field directly, so a valid string sets it without any further step.
                    if (propertyValue.IsNull || !bool.TryParse (propertyValue.StringValue, out m_bidirectionallyTraversable))
                        m_bidirectionallyTraversable = false;
                    }

                if (propertyName == SAME_FILE_DIFFERENT_MODEL_BACK_POINTER)
                    {
                    if (propertyValue.IsNull || !bool.TryParse(propertyValue.StringValue, out m_sameFileDifferentModelBackPointer))
                        m_sameFileDifferentModelBackPointer = false;
                    }

                if (propertyName == USE_NEW_LOCALKEY_PERSISTENCE)
                    {
                    if (propertyValue.IsNull || !bool.TryParse(propertyValue.StringValue, out m_useNewLocalKeyPersistence))
                        m_useNewLocalKeyPersistence = false;
                    }

                // Every property's string is kept in the map, including unrecognised ones.
                m_options[propertyName] = propertyValue.StringValue; 
                }
            }


        /// <summary>
        /// Get the persistence method for the relationship, must be indentified in a DgnFile
        /// </summary>
        public PointerPersistence PointerPersistence
            {
            get { return m_pointerPersistence; }
            }

        /// <summary>
        /// Get whether the relationship should be bidirectionally traversable, this is for supporting dynamically calculated relationships, the backpointers
        /// are not written to the file
        /// </summary>
        public bool BidirectionallyTraversable
            {
            get { return m_bidirectionallyTraversable; }
            }

        /// <summary>
        /// Get whether a relationship with BidirectionallyTraversable can also maintain a back pointer that is in the same file but separate from the source model
        /// </summary>
        public bool SameFileDifferentModelBackPointer
            {
            get { return m_sameFileDifferentModelBackPointer; }
            }

        /// <summary>
        /// Get whether a relationship with BidirectionallyTraversable can use  a key persistence system that embedded within the ElementRefAndMSLink structure
        /// </summary>
        public bool UseNewLocalKeyPersistence
            {
            get { return m_useNewLocalKeyPersistence; }
            }
        }
    }
