/*
 * Models a kind of quantity: a named use of a Dimension that may sit in a hierarchy under a parent
 * kind and a base kind. Before storing anything, the five-argument constructor checks the chain in
 * a fixed order. A parent requires a base, and every given kind must share the same Dimension
 * instance. The base must itself be a base kind, and the parent must either be the base or share
 * it. A kind with no base counts as a base kind, and labels for standard kinds come from
 * TextManager keyed by Name.
 */
using System;
using System.Xml.Serialization;
using Bentley.Exceptions;


namespace Bentley.Units.Core
{
    public class KindOfQuantity
    {
        /// <summary>
        /// Sets nothing: Name, Dimension and Description stay null, and the instance counts as a
        /// base kind.
        /// </summary>
        public KindOfQuantity()
        {
        }

        public KindOfQuantity(string kindOfQuantityName, Dimension dimensionOfKindOfQuantity, string description, KindOfQuantity parentKindOfQuantity, KindOfQuantity baseKindOfQuantity)
        {
            InitNameDimensionAndDescription(kindOfQuantityName, dimensionOfKindOfQuantity, description);

            // A parent with no base is refused here, before the other checks run. Worked case:
            // with base Length and parent Depth, whose own base is Length, every check passes.
            if((null != parentKindOfQuantity && null == baseKindOfQuantity))
            {
                throw ThrowingPolicy.Apply(new MalformedKindOfQuantityException("The KindOfQuantity '" + kindOfQuantityName + "' has a parent KindOfQuantity but no base KindOfQuantity"));
            }

            ValidateThatDimensionsMatch(dimensionOfKindOfQuantity, parentKindOfQuantity, baseKindOfQuantity);
            ValidateKindOfQuantityHierarchy(parentKindOfQuantity, baseKindOfQuantity);

            m_baseKindOfQuantity = baseKindOfQuantity;

            // With only a base given, the base also becomes the parent, so ParentKindOfQuantity is
            // null only for base kinds. E.g. Depth built with base Length and no parent reports
            // Length as both its parent and its base.
            if (null == parentKindOfQuantity)
            {
                m_parentKindOfQuantity = baseKindOfQuantity;
            }
            else
            {
                m_parentKindOfQuantity = parentKindOfQuantity;
            }
        }

        public KindOfQuantity(string kindOfQuantityName, Dimension dimensionOfKindOfQuantity, string description)
        {
            InitNameDimensionAndDescription(kindOfQuantityName, dimensionOfKindOfQuantity, description);
        }

        /// <summary>
        /// Shared by both naming constructors. The name must be non-empty and the dimension
        /// non-null. A null or empty description becomes string.Empty, so Description is not null
        /// after either of these constructors.
        /// </summary>
        private void InitNameDimensionAndDescription(string kindOfQuantityName, Dimension dimensionOfKindOfQuantity, string description)
        {
            if (string.IsNullOrEmpty(kindOfQuantityName))
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantityName"));
            }

            if (null == dimensionOfKindOfQuantity)
            {
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimensionOfKindOfQuantity"));
            }

            m_stringName = kindOfQuantityName;
            m_dimension = dimensionOfKindOfQuantity;

            if (string.IsNullOrEmpty(description))
            {
                m_kindOfQuantityDescription = string.Empty;
            }
            else
            {
                m_kindOfQuantityDescription = description;
            }
        }

        /// <summary>
        /// Dimensions are compared with !=, which for Dimension is a reference comparison. A
        /// distinct Dimension object with the same name therefore fails the check.
        /// </summary>
        private static void ValidateThatDimensionsMatch(Dimension dimensionOfKindOfQuantity, KindOfQuantity parentKindOfQuantity, KindOfQuantity baseKindOfQuantity)
        {
            if (null != parentKindOfQuantity && dimensionOfKindOfQuantity != parentKindOfQuantity.Dimension)
            {
                throw ThrowingPolicy.Apply(new MalformedKindOfQuantityException("The Dimension Does not match the parent KindOfQuantities Dimension"));
            }

            if (null != baseKindOfQuantity && dimensionOfKindOfQuantity != baseKindOfQuantity.Dimension)
            {
                throw ThrowingPolicy.Apply(new MalformedKindOfQuantityException("The Dimension does not match the base KindOfQuantities Dimension."));
            }
        }

        /// <summary>
        /// The base-kind test runs before the early return for a base-only hierarchy, so a bad base
        /// is caught in that case too. Example: parent Depth with base Depth fails, because Depth
        /// has a base of its own. Parent Depth with base Length passes when
        /// Depth.BaseKindOfQuantity is Length.
        /// </summary>
        private static void ValidateKindOfQuantityHierarchy(KindOfQuantity parentKindOfQuantity, KindOfQuantity baseKindOfQuantity)
        {
            if (null == parentKindOfQuantity && null == baseKindOfQuantity)
            {
                return;
            }

            if (null != baseKindOfQuantity && false == baseKindOfQuantity.IsBaseKindOfQuantity)
            {
                throw ThrowingPolicy.Apply(new MalformedKindOfQuantityException("The Base KindOfQuantity is not actually a Base KindOfQuantity."));
            }

            if (null == parentKindOfQuantity && null != baseKindOfQuantity)
            {
                return;
            }

            if (parentKindOfQuantity != baseKindOfQuantity &&
                parentKindOfQuantity.BaseKindOfQuantity != baseKindOfQuantity)
            {
                throw ThrowingPolicy.Apply(new MalformedKindOfQuantityException("The parent KindOfQuantity does not have the same base KindOfQuantity."));
            }
        }

        [XmlIgnore]
        public Dimension Dimension
        {
            get { return m_dimension; }
        }

        public string Description
        {
            get
            {
                return m_kindOfQuantityDescription;
            }
        }

        public string Label
        {
            get
            {
                // Standard kinds read their label from TextManager under Name on each call. Other
                // kinds return the stored label field, which starts out empty.
                return ((IsStandardKindOfQuantity) ? TextManager.Current[LabelKey] : m_stringLabel);
            }
        }

        public string LabelKey
        {
            get
            {
                return Name;
            }
        }

        public string Name
        {
            get
            {
                return m_stringName;
            }
            set
            {
                m_stringName = value;
            }
        }

        public bool IsStandardKindOfQuantity
        {
            get
            {
                return m_boolIsStandardKindOfQuantity;
            }
        }

        public bool IsBaseKindOfQuantity
        {
            get
            {
                // Derived only from a missing base, so objects from the three-argument or
                // parameterless constructors are base kinds too.
                return (null == m_baseKindOfQuantity);
            }
        }

        public string ShortLabel
        {
            get
            {
                // Non-standard kinds have no short form of their own and reuse Label.
                return ((IsStandardKindOfQuantity) ? TextManager.Current.GetShortString(LabelKey) : Label);
            }
        }

        public KindOfQuantity ParentKindOfQuantity
        {
            get
            {
                return m_parentKindOfQuantity;
            }
        }

        public KindOfQuantity BaseKindOfQuantity
        {
            get
            {
                return m_baseKindOfQuantity;
            }
        }

        private string m_stringName;
        private Dimension m_dimension;
        private string m_kindOfQuantityDescription;
        private KindOfQuantity m_parentKindOfQuantity;
        private KindOfQuantity m_baseKindOfQuantity;
        private bool m_boolIsStandardKindOfQuantity = true;
        private string m_stringLabel = string.Empty;
    }
}
