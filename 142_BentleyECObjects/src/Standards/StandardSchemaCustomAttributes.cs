using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// This enumeration indicates whether relationships between
    /// two kinds of class definitions (elements and models, for example)
    /// should persist the relationship information about the other class
    /// as a property value in the class being referenced (often a property in an element) and
    /// as a property value in the class doing the referencing (often a property in model).
    /// </summary>
    public enum PointerPersistence
        {
        /// <summary>
        /// Persist the foreign class instance's ECInstanceId and
        /// this class's ECInstanceId in both the properties of the foreign class and
        /// the properties of this class.
        /// This option preseves the most options.
        /// </summary>
        BothEnds = 0,

        /// <summary>
        /// Only persist the pointer to the other class in properties of this class.
        /// </summary>
        ForeignEnd = 1,

        /// <summary>
        /// Don't persist pointers to other classes; instead, rely on custom relationship
        /// implementation code to do so.
        /// </summary>
        Custom = 2
        }

    /// <summary>
    /// Wraps the relationship options custom attribute. The options are held as invariant-culture
    /// strings keyed by property name, next to typed copies.
    /// </summary>
    public class DgnECRelationshipOptions : EncapsulatedECCustomAttribute<IECRelationshipClass, DgnECRelationshipOptions>
        {
        #region Static Methods
        #endregion

        #region Public const Methods

        const string POINTER_PERSISTENCE_PROPERTY_NAME = "PointerPersistence";
        const string BIDIRECTIONALLY_TRAVERSABLE_PROPERTY_NAME = "BidirectionallyTraversable";

        #endregion

        #region Properties

        public PointerPersistence PointerPersistence
            {
            get
                {
                return m_pointerPersistence;
                }
            }

        public bool BidirectionallyTraversable
            {
            get
                {
                return m_bidirectionallyTraversable;
                }
            }


        #endregion
        #region Constructors / Destructors

        public DgnECRelationshipOptions() : this(PointerPersistence.BothEnds, false, null)
            {
            }

        public DgnECRelationshipOptions(PointerPersistence pointerPersistence, bool bidirectionallyTraversable) : this(pointerPersistence, bidirectionallyTraversable, null)
            {
            }

        IDictionary<string, string> m_options = new Dictionary<string, string>();

        PointerPersistence m_pointerPersistence;
        bool m_bidirectionallyTraversable;

        public DgnECRelationshipOptions(PointerPersistence pointerPersistence, bool bidirectionallyTraversable, IDictionary<string, string> otherDisplayOptions)
            {
            this.m_pointerPersistence = pointerPersistence;
            this.m_bidirectionallyTraversable = bidirectionallyTraversable;

            // Stored as the enum's integer in invariant form. For example, ForeignEnd is written
            // as "1".
            m_options[POINTER_PERSISTENCE_PROPERTY_NAME] = ((int)pointerPersistence).ToString(System.Globalization.CultureInfo.InvariantCulture);
            m_options[BIDIRECTIONALLY_TRAVERSABLE_PROPERTY_NAME] = bidirectionallyTraversable.ToString(System.Globalization.CultureInfo.InvariantCulture);

            if (otherDisplayOptions == null)
                return;
            foreach (var key in otherDisplayOptions.Keys)
                {
                m_options[key] = otherDisplayOptions[key];
                }
            }

        #endregion

        #region EncapsulatedECCustomAttribute Methods

        /// <summary>
        /// Every key, including extra options, must be a local property of the attribute class,
        /// otherwise a ProgrammerException goes through the throwing policy.
        /// </summary>
        protected override void SetValueOfECCustomAttribute(IECInstance customAttributeInstance)
            {
            foreach (var option in m_options.Keys)
                {
                IECProperty property = customAttributeInstance.ClassDefinition.FindLocalProperty(option);
                if (null != property)
                    {
                    customAttributeInstance.SetAsString(option, m_options[option]);
                    }
                else
                    {
                    throw Bentley.Exceptions.ThrowingPolicy.Apply(new Bentley.Exceptions.ProgrammerException("Option (" + option + ") does not exist in DgnECRelationshipOptions ECClass"));
                    }
                }
            }

        protected override void PopulateFromECCustomAttribute(IECRelationshipClass customAttributeHolder, IECInstance customAttributeInstance)
            {
            foreach (IECPropertyValue member in customAttributeInstance)
                {
                String str = member.Property.Name;
                if (str == POINTER_PERSISTENCE_PROPERTY_NAME)
                    {
                    // Null or unparsable values give BothEnds. Parsed integers are cast without a
                    // range check, so 7 is kept as an undefined PointerPersistence value.
                    m_pointerPersistence = PointerPersistence.BothEnds;
                    if (!member.IsNull)
                        {
                        int pp_num = 0;
                        if (int.TryParse(member.StringValue, out pp_num))
                            m_pointerPersistence = (PointerPersistence)pp_num;
                        }
                    }
                if (str == BIDIRECTIONALLY_TRAVERSABLE_PROPERTY_NAME)
                    {
                    // Null or unparsable values give false.
                    if (member.IsNull || !bool.TryParse(member.StringValue, out m_bidirectionallyTraversable))
                        m_bidirectionallyTraversable = false;
                    }
                m_options[str] = member.StringValue;
                }
            }
        #endregion
        }
    }
