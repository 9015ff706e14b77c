using System;
using System.Collections.Generic;
using System.Text;
using System.IO;
using Bentley.ECObjects.Standards;
using Bentley.ECObjects.Schema.Localization;

namespace Bentley.ECObjects.Schema
    {
    using Bentley.ECObjects;

    /// <summary>
    /// Default implementation of IECRelationshipConstraint.
    /// </summary>
    public class ECRelationshipConstraint : ECCustomAttributeContainer, IECRelationshipConstraint, IECRelationshipConstraintRoleLabelDefined
        {
        /// <summary>
        /// Initializes a new instance of the <see cref="ECRelationshipConstraint" /> class.
        /// </summary>
        /// <param name="relClass">The rel class.</param>
        public ECRelationshipConstraint (IECRelationshipClass relClass) : this (relClass, false)
            { }

        /// <summary>
        /// Initializes a new instance of the <see cref="ECRelationshipConstraint"/> class.
        /// </summary>
        /// <param name="relClass">The rel class.</param>
        /// <param name="isMultiple">if set to <c>true</c> is multiple.</param>
        /// <exception cref="ECObjectsException.ArgumentError">relClass</exception>
        public ECRelationshipConstraint(IECRelationshipClass relClass, bool isMultiple)
            {
            // The owning relationship class is required because RoleLabel reads its DisplayLabel,
            // Target and Schema.
            if (relClass == null)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "relClass");

            this.m_relClass = relClass;
            this.m_isMultiple = isMultiple;
            }

        /// <summary>
        /// Gets a boolean indicating whether or not the constraint supports multiple constraint classes.
        /// </summary>
        /// <value>The is multiple.</value>
        public virtual bool IsMultiple
            {
            get { return this.m_isMultiple; }
            }

        /// <summary>
        /// Adds a class to the constraint.
        /// </summary>
        /// <param name="classConstraint">The class constraint.</param>
        /// <returns>
        /// A ECRelationshipConstraintClass with the given constrain class.
        /// </returns>
        public virtual IECRelationshipConstraintClass AddClass (IECClass classConstraint)
            {
            if (classConstraint == null)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "classConstraint");

            IECRelationshipConstraintClass ecConstraintClass = null;
            if (m_constraintClasses == null)
                {
                // Keys are compared with ECClassComparer instead of reference identity, so two
                // IECClass objects that the comparer treats as equal count as the same constraint
                // class.
                m_constraintClasses = new Dictionary<IECClass, IECRelationshipConstraintClass>(new ECClassComparer());
                }

            // The AnyClass wildcard is dropped as soon as any class is added. Adding AnyClass
            // itself removes it and then re-adds it.
            if (m_constraintClasses.ContainsKey(StandardClassesHelper.AnyClass))
                {
                m_constraintClasses.Remove(StandardClassesHelper.AnyClass);
                }

            if (!m_constraintClasses.ContainsKey(classConstraint))
                {
                // A non-multiple constraint holds at most one class, so a new class replaces the
                // old one together with its key properties. Re-adding an existing class keeps its
                // entry and its keys.
                if (!this.m_isMultiple)
                    {
                    // this constrains is not allowed to contain multiple list of constraint classes, so clear everything
                    this.m_constraintClasses.Clear();
                    }

                ecConstraintClass = new ECRelationshipConstraintClass(classConstraint);
                m_constraintClasses.Add(classConstraint, ecConstraintClass);
                }
            else
                {
                // Adding a class a second time returns the same constraint-class object, so its
                // key properties are preserved.
                ecConstraintClass = m_constraintClasses[classConstraint];
                }

            return ecConstraintClass;
            }

        /// <summary>
        /// Removes the specified class from the list of classes in the constraint.
        /// </summary>
        /// <param name="classConstraint">The IECClass to remove.</param>
        public virtual void RemoveClass (IECClass classConstraint)
            {
            if (classConstraint == null)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "classConstraint");

            if (m_constraintClasses == null)
                return;

            // Removing a class that is not present is a no-op.
            m_constraintClasses.Remove(classConstraint);
            }

        /// <summary>
        /// Clears the list of classes for this constraint.
        /// </summary>
        public virtual void ClearClasses ()
            {
            if (m_constraintClasses == null)
                return;

            m_constraintClasses.Clear();
            }

        /// <summary>
        /// Gets the number of constraint classes.
        /// </summary>
        /// <returns>The count.</returns>
        public virtual int GetClassCount ()
            {
            if (m_constraintClasses == null)
                return 0;

            return m_constraintClasses.Count;
            }

        /// <summary>
        /// Determines whether the specified class name is contained in the constrain list or not
        /// </summary>
        /// <param name="className">class name.</param>
        /// <returns>True if the class name is in the constrain list, otherwise false.</returns>
        public virtual bool ContainsClass (IECClass className)
            {
            if (m_constraintClasses == null)
                return false;

            if (m_constraintClasses.ContainsKey(className))
                return true;

            return false;
            }

        /// <summary>
        /// Gets the relationship class.
        /// </summary>
        /// <value>The relationship class.</value>
        internal IECRelationshipClass RelationshipClass
            {
            get { return m_relClass; }
            }

        /// <summary>
        /// Determines whether the all constraints classes are satisfied by the specified class.
        /// </summary>
        /// <param name="ecClass">The class to be match against.</param>
        /// <returns>
        /// True if the specified class is found in the constrain list of this contraint; otherwise, false.
        /// </returns>
        /// <remarks>
        /// If only one constraint class is defined and its any then it will support any class.  If the class is polymorphic then if any of our base class matches any of the constraint classes we will return true.
        /// </remarks>
        public virtual bool SupportsClass (IECClass ecClass)
            {
            if (ecClass == null)
                return false;

            if (m_constraintClasses == null)
                return false;

            // AnyClass accepts any class only when it is the sole entry. AddClass removes it
            // whenever another class is added.
            if ((m_constraintClasses.Count == 1) && (m_constraintClasses.ContainsKey(StandardClassesHelper.AnyClass)))
                {
                return true;
                }

            if (m_constraintClasses.ContainsKey(ecClass))
                return true;

            // Polymorphic matching lets a derived class satisfy the constraint through any listed
            // base class. With IsPolymorphic false, only listed classes and the AnyClass wildcard
            // are accepted.
            if (this.m_isPolymorphic)
                {
                foreach (IECClass constraintClass in m_constraintClasses.Keys)
                    {
                    if (ecClass.Is(constraintClass))
                        return true;
                    }
                }
            return false;
            }

        /// <summary>
        /// Returns true if any of the constraint classes have any class keys.
        /// </summary>
        /// <returns>True if any constraint class has key properties; otherwise, false.</returns>
        public virtual bool HasClassKeys ()
            {
            if (m_constraintClasses == null)
                return false;

            foreach (IECRelationshipConstraintClass ecRelationshipConstraintClass in m_constraintClasses.Values)
                {
                if (ecRelationshipConstraintClass.CountKeyProperties() > 0)
                    return true;
                }
            return false;
            }


        /// <summary>
        /// Gets an array of the Classes for this constraint.
        /// </summary>
        /// <returns>An array of Classes for this constraint.</returns>
        public virtual IECRelationshipConstraintClass[] GetClasses ()
            {
            // When there are no classes, an empty array is returned, never null.
            IECRelationshipConstraintClass[] classes = new ECRelationshipConstraintClass[0];

            if (m_constraintClasses == null)
                return classes;

            classes = new IECRelationshipConstraintClass[m_constraintClasses.Count];
            // The order follows dictionary enumeration, which is not guaranteed to be insertion
            // order.
            m_constraintClasses.Values.CopyTo(classes, 0);
            return classes;
            }

        /// <summary>
        /// Gets or sets the role label.
        /// </summary>
        /// <value>The role label.</value>
        public virtual string RoleLabel
            {
            get 
                {
                string roleLabel;
                // An explicitly set label wins. Otherwise the label is derived from the
                // relationship class's display label.
                if (!string.IsNullOrEmpty(m_roleLabel))
                    {
                    roleLabel = m_roleLabel;
                    }
                else
                    {
                    // The Target constraint gets the display label plus a localized "reversed"
                    // suffix, for example "Owns (Reversed)". The resource manager is suspended
                    // during this so that the raw display label is used.
                    if (object.ReferenceEquals(m_relClass.Target, this)) // reversed role label
                        {
                        using (CustomAttributeLocalizationHelper.SuspendResourceManager(m_relClass))
                            roleLabel = string.Format("{0} ({1})", m_relClass.DisplayLabel, ECObjects.GetLocalizedString("RoleLabel_Reversed"));
                        }
                    else
                        {
                        roleLabel = m_relClass.DisplayLabel;
                        }
                    }

                // The computed label may still be replaced by a schema resource string. The key
                // for that string depends on whether this constraint is the source or the
                // target.
                var schemaResoursManager = RelationshipClass?.Schema as IHaveResources;
                if (RelationshipClass != null && RelationshipClass.Schema != null && schemaResoursManager != null && schemaResoursManager.ResourceManager != null)
                    {
                    string localizedRoleLabel;
                    if (object.ReferenceEquals(m_relClass.Target, this))
                        localizedRoleLabel = GetLocalizedString(SchemaResourceStringFormatter.FormatRelationshipClassTargetRoleLabel(RelationshipClass.Schema.FullName, RelationshipClass.Name), roleLabel);
                    else
                        localizedRoleLabel = GetLocalizedString(SchemaResourceStringFormatter.FormatRelationshipClassSourceRoleLabel(RelationshipClass.Schema.FullName, RelationshipClass.Name), roleLabel);

                    // If no localized string is found, the label computed above is returned
                    // unchanged.
                    if (!string.IsNullOrEmpty(localizedRoleLabel))
                        {
                        return localizedRoleLabel;
                        }
                    }
                return roleLabel;
                }
            set { m_roleLabel = value; }
            }

        private string GetLocalizedString(string name, string currentValue)
            {
            var schemaResourcesManager = RelationshipClass?.Schema as IHaveResources;
            if (schemaResourcesManager != null && schemaResourcesManager.ResourceManager != null)
                {
                // With hashing on, the key becomes "name:hash" of the current value, so a changed
                // label no longer matches a stale translation.
                if (CustomAttributeLocalizationHelper.UseOrignalValueHashAsPartOfKey)
                    {
                    name += ":" + CustomAttributeLocalizationHelper.ComputeHash(currentValue);
                    }

                var localizedString = schemaResourcesManager.ResourceManager.GetString(name);


                // A missing or empty resource returns null, and RoleLabel treats null as "not
                // localized".
                if (!string.IsNullOrEmpty(localizedString))
                    {
                    return localizedString;
                    }
                }

            return null;
            }
        /// <summary>
        /// Gets or sets the cardinality of this constraint.
        /// </summary>
        /// <value>The cardinality.</value>
        public virtual IECRelationshipCardinality Cardinality
            {
            get
                {
                // A constraint with no cardinality set reports the shared (0,1) default, never
                // null.
                if (m_cardinality != null)
                    {
                    return m_cardinality;
                    }
                else
                    {
                    return RelationshipCardinality.DefaultCardinality;
                    }
                }
            set { m_cardinality = value; }
            }

        /// <summary>
        /// Gets or sets a flag indicating that a variable of this constraint class should represent instances of the specified class or instances of classes derived from the specified class.
        /// </summary>
        /// <value>true if the constraint class should represent instances of the specified class or instances of classes derived from the specified class; false if the constraint class should only represent instances of the specified class.</value>
        public virtual bool IsPolymorphic
            {
            get { return m_isPolymorphic; }
            set { m_isPolymorphic = value; }
            }

        /// <summary>
        /// Writes the contents of the instance to the specified output.
        /// </summary>
        /// <param name="output">The output.</param>
        /// <param name="linePrefix">The line prefix or null if none.</param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            // The base container writes its own output first, before the relationship-specific
            // lines.
            base.Dump(output, linePrefix);

            if (linePrefix == null)
                linePrefix = "";

            output.WriteLine("{0}RoleLabel = <{1}>", linePrefix, RoleLabel);
            string setting = this.Cardinality.ToString();
            output.WriteLine("{0}Cardinality = <{1}>", linePrefix, setting);
            output.WriteLine("{0}IsPolymorphic = <{1}>", linePrefix, this.IsPolymorphic);
            output.WriteLine("{0}IsMultiple = <{1}>", linePrefix, this.IsMultiple);

            string morePrefix = linePrefix + "  ";

            int i = 0;
            foreach (IECRelationshipConstraintClass ecRelationshipConstraintClass in GetClasses())
                {
                output.WriteLine("{0}Class[{1}]:", linePrefix, i);
                // The null check guards against null entries in the class array, which Dump then
                // reports as " null".
                if (ecRelationshipConstraintClass != null)
                    {
                    ecRelationshipConstraintClass.Dump(output, morePrefix);
                    }
                else
                    {
                    output.WriteLine("{0} null", morePrefix);
                    }
                i++;
                }
            }

        /// <summary>
        /// Indicates if the roleLabel is defined.
        /// In which case, the RoleLabel Custom Attribute will be serialized.
        /// </summary>
        public bool IsRoleLabelDefined { get { return !string.IsNullOrEmpty(m_roleLabel); } }

        /// <summary>
        /// The constraint classes
        /// </summary>
        private Dictionary<IECClass, IECRelationshipConstraintClass> m_constraintClasses;
        /// <summary>
        /// The role label.
        /// </summary>
        protected string m_roleLabel;
        /// <summary>
        /// The cardinality
        /// </summary>
        protected IECRelationshipCardinality m_cardinality;
        /// <summary>
        /// The polymorphic flag.
        /// </summary>
        protected bool m_isPolymorphic = true;
        /// <summary>
        /// The multiple flag.
        /// </summary>
        protected bool m_isMultiple = true;
        /// <summary>
        /// The relationship class.
        /// </summary>
        protected IECRelationshipClass m_relClass;
        }
    }
