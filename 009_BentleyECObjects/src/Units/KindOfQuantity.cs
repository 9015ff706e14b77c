namespace Bentley.ECObjects.Units
    {
    using System;
    using System.Xml.Serialization;

    using Bentley.Exceptions;

    /// <summary>
    /// Represents a kind of quantity which describes or can be used to describe a measurement such as a length,
    /// area, count, time, unit less, angle.
    /// </summary>
    public class KindOfQuantity
        {
        private string m_stringName;
        private string m_label;
        private string m_shortLabel;
        private Dimension m_dimension;
        private string m_kindOfQuantityDescription;
        private KindOfQuantity m_parentKindOfQuantity;
        private KindOfQuantity m_baseKindOfQuantity;
        private bool m_isPlaceholderKindOfQuantity;

        // The default is TRUE so that quantities are seen as Standard unless they are placeholders.
        private bool m_boolIsStandardKindOfQuantity = true;   

        /// <summary>
        /// Default constructor.  Should only be used for serialization.
        /// </summary>
        public KindOfQuantity()
            {
            }

        /// <summary>
        /// Constructor.  Note the Dimension object is coming from somewhere so there should be a dependency choice setting 
        ///               at the point at Which this class is actually instantiated.
        /// </summary>
        /// <param name="kindOfQuantityName"></param>
        /// <param name="dimensionOfKindOfQuantity"></param>
        /// <param name="label"></param>
        /// <param name="shortLabel"></param>
        /// <param name="description"></param>
        /// <param name="parentKindOfQuantity"></param>
        /// <param name="baseKindOfQuantity"></param>
        public KindOfQuantity(string kindOfQuantityName, Dimension dimensionOfKindOfQuantity,
                              string label, string shortLabel, string description,
                              KindOfQuantity parentKindOfQuantity, KindOfQuantity baseKindOfQuantity) :
       this(kindOfQuantityName, dimensionOfKindOfQuantity, label, shortLabel, description, parentKindOfQuantity,
            baseKindOfQuantity, false)
            {
            }

        /// <summary>
        /// Constructor.  Note the Dimension object is coming from somewhere so there should be a dependency choice setting 
        ///               at the point at Which this class is actually instantiated.
        /// </summary>
        /// <param name="kindOfQuantityName"></param>
        /// <param name="dimensionOfKindOfQuantity"></param>
        /// <param name="label"></param>
        /// <param name="shortLabel"></param>
        /// <param name="description"></param>
        public KindOfQuantity (string kindOfQuantityName, Dimension dimensionOfKindOfQuantity,
                              string label, string shortLabel, string description) :
       this(kindOfQuantityName, dimensionOfKindOfQuantity, label, shortLabel, description, null,
            null, false)
            {
            }

        /// <summary>
        /// Constructor.  Note the Dimension object is coming from somewhere so there should be a dependency choice setting 
        ///               at the point at Which this class is actually instantiated.
        /// </summary>
        /// <param name="kindOfQuantityName"></param>
        /// <param name="dimensionOfKindOfQuantity"></param>
        /// <param name="label"></param>
        /// <param name="shortLabel"></param>
        /// <param name="description"></param>
        /// <param name="parentKindOfQuantity"></param>
        /// <param name="baseKindOfQuantity"></param>
        /// <param name="isPlaceholderKindOfQuantity">If this is true than this dimension is the placeholder for the whole
        /// project/dataset being in placeholder mode.  This is necessary as a way to transfer dimension name and type
        /// information that may not exist on the clients machine.</param>
        public KindOfQuantity(string kindOfQuantityName, Dimension dimensionOfKindOfQuantity,
                              string label, string shortLabel, string description,
                              KindOfQuantity parentKindOfQuantity, KindOfQuantity baseKindOfQuantity, bool isPlaceholderKindOfQuantity)
            {
            // Name and dimension are validated first. A null dimension throws
            // ArgumentNullException before any hierarchy check runs.
            InitNameDimensionAndDescription(kindOfQuantityName, dimensionOfKindOfQuantity, description);
            m_isPlaceholderKindOfQuantity = isPlaceholderKindOfQuantity;

            // A parent requires an explicit base. A base without a parent is allowed, and the base
            // then serves as the parent.
            if ((parentKindOfQuantity != null) && (baseKindOfQuantity == null))
                {
                throw ThrowingPolicy.Apply
                    (
                    new MalformedKindOfQuantityException(
                        "The KindOfQuantity '" + kindOfQuantityName +
                        "' has a parent KindOfQuantity but no base KindOfQuantity")
                    );
                }
            // Dimensions are compared by reference. Parent and base must hold the very same
            // Dimension instance as this quantity.
            ValidateThatDimensionsMatch(dimensionOfKindOfQuantity, parentKindOfQuantity, baseKindOfQuantity);
            // Labels and parent are assigned only after all checks pass, so a failed construction
            // throws before they are set.
            ValidateKindOfQuantityHierarchy(parentKindOfQuantity, baseKindOfQuantity);
         
            m_baseKindOfQuantity = baseKindOfQuantity;

            m_label = label;
            m_shortLabel = shortLabel;

            if (parentKindOfQuantity == null)
                {
                // With only a base given, the base doubles as the parent. For example, base B with
                // no parent gives ParentKindOfQuantity == B.
                m_parentKindOfQuantity = baseKindOfQuantity;
                }
            else
                {
                m_parentKindOfQuantity = parentKindOfQuantity;
                }

            if (isPlaceholderKindOfQuantity)
                {
                m_boolIsStandardKindOfQuantity = false;
                }
            }

        /// <summary>
        /// Constructor for Kind Of Quantity
        /// </summary>
        /// <param name="kindOfQuantityName">name for this Kind of Quantity</param>
        /// <param name="dimensionOfKindOfQuantity">dimension that this Kind of Quantity holds information for</param>
        /// <param name="description">description that describes the quantity this object holds information for</param>
        /// <param name="isPlaceholderKindOfQuantity">Whether the unit is a placeholder unit or not (not used for ECObjects)</param>
        public KindOfQuantity(string kindOfQuantityName, Dimension dimensionOfKindOfQuantity, string description, bool isPlaceholderKindOfQuantity)
            {
            // This overload takes no labels, parent or base. The result is always a base kind of
            // quantity whose labels fall back to Name.
            InitNameDimensionAndDescription(kindOfQuantityName, dimensionOfKindOfQuantity, description);
            m_isPlaceholderKindOfQuantity = isPlaceholderKindOfQuantity;
            if(isPlaceholderKindOfQuantity)
                {
                m_boolIsStandardKindOfQuantity = false;
                }
            }

        private void InitNameDimensionAndDescription(string kindOfQuantityName, Dimension dimensionOfKindOfQuantity, string description)
            {
            if (String.IsNullOrEmpty(kindOfQuantityName))
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("kindOfQuantityName"));
                }

            if (dimensionOfKindOfQuantity == null)
                {
                throw ThrowingPolicy.Apply(new ArgumentNullException("dimensionOfKindOfQuantity"));
                }

            m_stringName = kindOfQuantityName;
            m_dimension = dimensionOfKindOfQuantity;

            // Null and empty descriptions are both stored as string.Empty, so Description is never
            // null after these constructors.
            if (String.IsNullOrEmpty(description))
                {
                m_kindOfQuantityDescription = string.Empty;
                }
            else
                {
                m_kindOfQuantityDescription = description;
                }
            }

        private static void ValidateThatDimensionsMatch(Dimension dimensionOfKindOfQuantity, KindOfQuantity parentKindOfQuantity, KindOfQuantity baseKindOfQuantity)
            {
            if (parentKindOfQuantity != null && dimensionOfKindOfQuantity != parentKindOfQuantity.Dimension)
                {
                throw ThrowingPolicy.Apply
                    (
                    new MalformedKindOfQuantityException("The Dimension Does not match the parent KindOfQuantities Dimension")
                    );
                }

            if (baseKindOfQuantity != null && dimensionOfKindOfQuantity != baseKindOfQuantity.Dimension)
                {
                throw ThrowingPolicy.Apply
                    (
                    new MalformedKindOfQuantityException("The Dimension does not match the base KindOfQuantities Dimension.")
                    );
                }
            }

        private static void ValidateKindOfQuantityHierarchy(KindOfQuantity parentKindOfQuantity, KindOfQuantity baseKindOfQuantity)
            {
            // No relations at all means this is a base kind of quantity, with nothing to validate.
            if (parentKindOfQuantity == null && baseKindOfQuantity == null)
                {
                return;
                }

            // The base must have no base of its own. This keeps the hierarchy one level deep above
            // the base.
            if (baseKindOfQuantity != null && !baseKindOfQuantity.IsBaseKindOfQuantity)
                {
                throw ThrowingPolicy.Apply
                    (
                    new MalformedKindOfQuantityException("The Base KindOfQuantity is not actually a Base KindOfQuantity.")
                    );
                }

            // Beyond this point the parent is non-null, so reading parent.BaseKindOfQuantity below
            // cannot dereference null.
            if (parentKindOfQuantity == null && baseKindOfQuantity != null)
                {
                return;
                }

            // Note that the parent and the base kinds of quantities _can_ be equal
            if (parentKindOfQuantity != baseKindOfQuantity && parentKindOfQuantity.BaseKindOfQuantity != baseKindOfQuantity)
                {
                // Example: base B, parent P whose base is B, passes. Parent P whose base is
                // another base C throws.
                throw ThrowingPolicy.Apply
                    (
                    new MalformedKindOfQuantityException("The parent KindOfQuantity does not have the same base KindOfQuantity.")
                    );
                }
            }

        /// <summary>
        /// Returns Dimension of this KindOfQuantity.
        /// </summary>
        [XmlIgnore]
        public Dimension Dimension
            {
            get
                {
                return m_dimension;
                }
            }

        /// <summary>
        /// Returns Description of this KindOfQuantity.
        /// </summary>
        public string Description
            {
            get
                {
                return m_kindOfQuantityDescription;
                }
            }

        /// <summary>
        /// Returns Label of this KindOfQuantity, will default to the name if there is no Label supplied.
        /// </summary>
        public string Label
            {
            get
                {
                // Check for empty name
                if (!String.IsNullOrEmpty(m_label))
                    {
                    return m_label;
                    }
                else
                    {
                    // Empty labels count as missing, as with Dimension.Label.
                    return this.Name;
                    }
                }
            }

        /// <summary>
        /// Returns Instance Id of this Kind Of Quantity
        /// </summary>
        public string Name
            {
            get
                {
                return m_stringName;
                }
            set
                {
                // The setter assigns without the non-empty check made in the constructors.
                m_stringName = value;
                }
            }

        /// <summary>
        /// Returns true/false of whether or not this Kind Of Quantity is a Standard Kind Of Quantity
        /// </summary>
        public bool IsStandardKindOfQuantity
            {
            get
                {
                return m_boolIsStandardKindOfQuantity;
                }
            }

        /// <summary>
        /// Returns true/false of whether or not this Kind Of Quantity is a Base Kind Of Quantity
        /// </summary>
        public bool IsBaseKindOfQuantity
            {
            get
                {
                // True whenever no base was given, including for the serialization and
                // four-argument constructors.
                return null == m_baseKindOfQuantity;
                }
            }

        /// <summary>
        /// Returns short Label for this Kind Of Quantity, will default to the Label or Name if there is not short
        /// Label property
        /// </summary>
        public string ShortLabel
            {
            get
                {
                // The fallback order is short label, then label, then Name.
                if (!String.IsNullOrEmpty(m_shortLabel))
                    {
                    return m_shortLabel;
                    }
                else if (!String.IsNullOrEmpty(m_label))
                    {
                    return m_label;
                    }
                else
                    {
                    return this.Name;
                    }
                }
            }


        /// <summary>
        /// If this quantity is defined as its own quantity this parent value will be null.
        /// If, however, this quantity equals K * parentQuantity + C the parent quantity will be this object
        /// </summary>
        public KindOfQuantity ParentKindOfQuantity
            {
            get
                {
                // Equals BaseKindOfQuantity when only a base was supplied, and is null for base
                // kinds of quantity.
                return m_parentKindOfQuantity;
                }
            }

        /// <summary>
        /// If this quantity is defined as its own quantity this base quanity will be null.
        /// If, however, this quantity equals K * baseQuantity + C the base quantity will be this object
        /// </summary>
        public KindOfQuantity BaseKindOfQuantity
            {
            get
                {
                return m_baseKindOfQuantity;
                }
            }

        /// <summary>
        /// This flag is set to true to indicate whether this is a placeholder unit created because while reading a schema from out of the placeholder
        /// unit mode a kind of quantity was encountered that does not exist in the local registry.  This is necessary to transfer newly encountered kinds of quantity.
        /// </summary>
        public bool IsPlaceholderKindOfQuantity
            {
            get { return m_isPlaceholderKindOfQuantity; }
            }
        }
    }
