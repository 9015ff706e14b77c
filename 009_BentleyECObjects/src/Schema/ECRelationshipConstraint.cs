using System;
using System.Collections.Generic;
using System.Text;
using System.Resources;
using System.Globalization;
using Bentley.Collections;

namespace Bentley.ECObjects.Schema
    {
    /// <summary>
    /// Represents a key property of an <see cref="ECRelationshipConstraintClass"/>.
    /// </summary>
    internal class ECRelationshipKeyProperty : IECDump
        {
        /// <summary>the name of the key property.</summary>
        protected string m_propertyName;

        /// <summary>
        /// Constructs a new instance of the <see cref="ECRelationshipKeyProperty"/> class
        /// </summary>
        /// <param name="name">The name of this ECRelationshipKeyProperty</param>
        public ECRelationshipKeyProperty(string name)
            {
            // The name is not checked; null or duplicate names are allowed.
            m_propertyName = name;
            }

        ///<summary>gets and sets the <see cref="Name"/> of this ECRelationshipKeyProperty.</summary>
        public virtual string Name
            {
            get { return m_propertyName; }
            set { m_propertyName = value; }
            }

        /// <summary>
        /// Writes a ECRelationshipKeyProperty to a <see cref="TextWriter"/>.
        /// </summary>
        /// <param name="output">The <see cref="TextWriter"/> to write to.</param>
        /// <param name="linePrefix">A string to prefix the lines with.</param>
        public void Dump(System.IO.TextWriter output, string linePrefix)
            {
            if (null == linePrefix)
                linePrefix = "";
            output.WriteLine("{0}Property Name = <{1}>", linePrefix, this.Name);
            }
        }

    /// <summary>
    /// a Collection of ECRelationshipKeyProperty objects indicating the KeySet of the Related instance for a given ECRelationshipConstraint</summary>
    internal class ECRelationshipKey : IEnumerable<ECRelationshipKeyProperty>
        {
        /// <summary>
        /// Order is kept as added, and duplicates are allowed.
        /// </summary>
        List<ECRelationshipKeyProperty> m_properties;

        /// <summary>
        /// Constructs a new instance of the <see cref="ECRelationshipKey"/> class
        /// </summary>
        public ECRelationshipKey()
            {
            m_properties = new List<ECRelationshipKeyProperty>();
            }
        /// <summary>
        /// Adds the specified <see cref="ECRelationshipKeyProperty"/> to this <see cref="ECRelationshipKey"/>.
        /// </summary>
        /// <param name="property"></param>
        public virtual void Add(ECRelationshipKeyProperty property)
            {
            if (null == property)
                throw new ECObjectsException.ArgumentError(ECObjectsError.CantBeNullExceptionMessage, "property");

            m_properties.Add(property);
            }
        /// <summary>
        /// Inserts the specified <see cref="ECRelationshipKeyProperty"/> as the specified index in this <see cref="ECRelationshipKey"/>.
        /// </summary>
        /// <param name="index">The <see cref="System.Int32"/> index to insert this <see cref="ECRelationshipKeyProperty"/>.</param>
        /// <param name="property">The <see cref="ECRelationshipKeyProperty"/> to insert.</param>
        public virtual void Insert(int index, ECRelationshipKeyProperty property)
            {
            if (null == property)
                throw new ECObjectsException.ArgumentError(ECObjectsError.CantBeNullExceptionMessage, "property");

            // Index bounds are left to List.Insert, which throws when the index is negative or
            // greater than Count.
            m_properties.Insert(index, property);
            }
        /// <summary>
        /// Removes the <see cref="ECRelationshipKeyProperty"/> at the given index from this <see cref="ECRelationshipKey"/>.
        /// </summary>
        /// <param name="index">The <see cref="System.Int32"/> index to remove this <see cref="ECRelationshipKeyProperty"/>.</param>
        public virtual void RemoveAt(int index)
            {
            m_properties.RemoveAt(index);
            }
        /// <summary>
        /// Removes the KeyProperty with the specified property name from this <see cref="ECRelationshipKey"/>.
        /// </summary>
        /// <param name="propertyName">Name of property to be removed.</param>
        public virtual void Remove(string propertyName)
            {
            // Only the first property with a matching name is removed. An unknown name is ignored
            // silently.
            if (null == propertyName)
                throw new ECObjectsException.ArgumentError(ECObjectsError.CantBeNullExceptionMessage, "propertyName");

            ECRelationshipKeyProperty keyProperty = null;
            foreach (ECRelationshipKeyProperty existingProperty in m_properties)
                {
                if (existingProperty.Name == propertyName)
                    {
                    keyProperty = existingProperty;
                    break;
                    }
                }
            if (null != keyProperty)
                m_properties.Remove(keyProperty);
            }
        /// <summary>
        /// Removes all key properties
        /// </summary>
        public virtual void Clear()
            {
            m_properties.Clear();
            }

        /// <summary>
        /// Returns the zero-based number of key properties.
        /// </summary>
        public virtual int Count
            {
            get { return m_properties.Count; }
            }

        #region IEnumerable Interface
        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A System.Collection.IEnumerator that can be used to iterate through the collection.</returns>
        public virtual IEnumerator<ECRelationshipKeyProperty> GetEnumerator()
            {
            return m_properties.GetEnumerator();
            }

        /// <summary>
        /// Returns an enumerator that iterates through the collection.
        /// </summary>
        /// <returns>A System.Collection.IEnumerator that can be used to iterate through the collection.</returns>
        System.Collections.IEnumerator System.Collections.IEnumerable.GetEnumerator()
            {
            return this.GetEnumerator();
            }
        #endregion // IEnumerable Interface

        /// <summary>
        /// Writes the contents of this object to a given TextWriter.
        /// </summary>
        /// <param name="output">The TextWriter to receive the output text.</param>
        /// <param name="linePrefix">A string that is to be prefixed to each line in the output.</param>
        public void Dump(System.IO.TextWriter output, string linePrefix)
            {
            if (null == linePrefix)
                linePrefix = "";
            string thisLinePrefix = linePrefix + "  ";

            // The counter is zero-based, so three keys print as Key Property[0] to [2].
            int instanceNumber = 0;
            foreach (ECRelationshipKeyProperty keyprop in m_properties)
                {
                output.WriteLine("{0}Key Property[{1}]", linePrefix, instanceNumber);
                keyprop.Dump(output, thisLinePrefix);
                instanceNumber++;
                }
            }
        }

    /// <summary>
    /// Represents a class taking part in an <see cref="ECRelationshipConstraint"/>, together with its key properties.
    /// </summary>
    public class ECRelationshipConstraintClass : IECRelationshipConstraintClass
        {
        /// <summary>
        /// Stores the reference to the associated ECClass.
        /// </summary>
        /// <remarks>
        /// This reference is here for performance, not for typing.  The auto-typing is needed to kick in on the specific
        /// ECClass types.
        /// </remarks>
        protected IECClass m_class;

        /// <summary>
        /// Created lazily by the first Add or Insert; while null, the class has no keys and the
        /// count is 0.
        /// </summary>
        ECRelationshipKey m_key;
        /// <summary>
        /// Constructs a new instance of the <see cref="ECRelationshipConstraintClass"/> class
        /// </summary>
        /// <param name="classConstraint">The <see cref="IECClass"/> for this <see cref="ECRelationshipConstraintClass"/>.</param>
        public ECRelationshipConstraintClass(IECClass classConstraint)
            {
            // A null class is accepted here, but Dump reads its Name.
            m_class = classConstraint;
            }
        /// <summary>
        /// Gets or Sets this <see cref="ECRelationshipConstraintClass"/> backing <see cref="ECClass"/>.
        /// </summary>
        public virtual IECClass Class
            {
            get { return m_class; }
            set { m_class = value; }
            }

        /// <summary>
        /// Adds the given name to the end of the KeySet for this <see cref="ECRelationshipConstraintClass"/>.
        /// </summary>
        /// <param name="propertyName">Name of the property to key this <see cref="ECRelationshipConstraintClass"/>.</param>
        public virtual void AddKeyProperty(string propertyName)
            {
            // A cleared key keeps its empty list, so later adds reuse it.
            if (null == m_key)
                m_key = new ECRelationshipKey();

            m_key.Add(new ECRelationshipKeyProperty(propertyName));
            }
        /// <summary>
        /// Inserts the given name in the specified index for the KeySet of this <see cref="ECRelationshipConstraintClass"/>.
        /// </summary>
        /// <param name="index">The index in which to insert this property name.</param>
        /// <param name="propertyName">Name of the property to key this <see cref="ECRelationshipConstraintClass"/>.</param>
        public virtual void InsertKeyProperty(int index, string propertyName)
            {
            if (null == m_key)
                m_key = new ECRelationshipKey();

            m_key.Insert(index, new ECRelationshipKeyProperty(propertyName));
            }

        /// <summary>
        /// Removes all key properties for this <see cref="ECRelationshipConstraintClass"/>.
        /// </summary>
        public virtual void ClearKeyProperties()
            {
            if (null != m_key)
                m_key.Clear();
            }

        /// <summary>
        /// Returns the number of properties in the KeySet for this <see cref="ECRelationshipConstraintClass"/>.
        /// </summary>
        public virtual int CountKeyProperties()
            {
            if (null == m_key)
                return 0;
            return m_key.Count;
            }

        /// <summary>
        /// Removes the specified KeyProperty from this <see cref="ECRelationshipConstraintClass"/> key set.
        /// </summary>
        /// <param name="propertyName">Name of the property to remove as a KeyProperty</param>
        public virtual void RemoveKeyProperty(string propertyName)
            {
            if (null != m_key)
                m_key.Remove(propertyName);
            }

        /// <summary>
        /// Removes the key property at the specified index from this <see cref="ECRelationshipConstraintClass"/> key set.
        /// </summary>
        /// <param name="index">Index from which to remove the Property.</param>
        public virtual void RemoveAtKeyProperty(int index)
            {
            if (null != m_key)
                m_key.RemoveAt(index);
            }

        /// <summary>
        /// Gets an List of Key Property names for this <see cref="ECRelationshipConstraintClass"/>
        /// </summary>
        public virtual string[] GetKeyProperties()
            {
            // Returns an empty array, never null, when no key was ever added.
            if (null == m_key)
                return new string[0];

            string[] keyList = new string[m_key.Count];
            int index = 0;
            foreach (ECRelationshipKeyProperty keyprop in m_key)
                {
                keyList[index] = keyprop.Name;
                index++;
                }
            return keyList;
            }

        /// <summary>
        /// Writes the contents of this <see cref="ECRelationshipConstraintClass"/> to a given TextWriter.
        /// </summary>
        /// <param name="output">The TextWriter to receive the output text.</param>
        /// <param name="linePrefix">A string that is to be prefixed to each line in the output.</param>
        public void Dump(System.IO.TextWriter output, string linePrefix)
            {
            if (null == linePrefix)
                linePrefix = "";

            output.WriteLine("{0}Name = <{1}>", linePrefix, this.m_class.Name);

            output.WriteLine("{0}Key:", linePrefix);
            // Nested key lines print two spaces deeper, and "None" marks a constraint class with
            // no key ever created.
            linePrefix += "  ";
            if (null != m_key)
                m_key.Dump(output, linePrefix);
            else
                output.WriteLine("{0}None", linePrefix);
            }
        }

    /// <summary>
    /// Represents a <see cref="ECRelationshipConstraint"/> for a <see cref="ECClass"/> of type <code>RelationshipClass</code>.
    /// </summary>
    public class ECRelationshipConstraint : ECCustomAttributeContainer, IECRelationshipConstraint, IECRelationshipConstraintRoleLabelDefined
        {
        /// <summary>
        /// A list of constraint classes, identified by class name, that are to participate in this <see cref="ECRelationshipConstraint"/>.
        /// </summary>
        Dictionary<IECClass, IECRelationshipConstraintClass> m_constraintClasses;

        /// <summary>
        /// Identify if the class constaint entry is multiplicit.
        /// </summary>
        protected bool m_isMultiple = true;

        /// <summary>
        /// Role label.
        /// </summary>
        protected string m_roleLabel;

        /// <summary>
        /// Cardinality.
        /// </summary>
        protected IECRelationshipCardinality m_cardinality;

        /// <summary>
        /// Relationship Class this constraint is associated with.
        /// </summary>
        protected IECRelationshipClass m_relClass;

        /// <summary>
        /// Constructs a new instance of the <see cref="ECRelationshipConstraint"/> class
        /// </summary>
        /// <param name="relClass">The relationship class this constraint belongs to.</param>
        /// <exception cref="ECObjectsException.ArgumentError">
        /// Thrown if the <code>relClass</code> parameter is null.
        /// </exception>
        public ECRelationshipConstraint(IECRelationshipClass relClass)
            : this(relClass, false)
            {
            }

        /// <summary>
        /// Constructs a new instance of the <see cref="ECRelationshipConstraint"/> class
        /// </summary>
        /// <param name="relClass">The relationship class this constraint belongs to.</param>
        /// <param name="isMultiple">value indicating whether or not multiple class can be added to this constraint.</param>
        /// <exception cref="ECObjectsException.ArgumentError">
        /// Thrown if the <code>relClass</code> parameter is null.
        /// </exception>
        public ECRelationshipConstraint(IECRelationshipClass relClass, bool isMultiple)
            {
            // A constraint always belongs to a relationship class; RoleLabel reads it without a
            // null check.
            if (null == relClass)
                throw new ECObjectsException.ArgumentError(ECObjectsError.CantBeNullExceptionMessage, "relClass");

            m_relClass = relClass;
            m_isMultiple = isMultiple;
            }

        /// <summary>
        /// Value indicating whether multiple classes can be added to this constraint or not.
        /// </summary>
        public virtual bool IsMultiple
            {
            get { return m_isMultiple; }
            }

        ///<summary>
        /// Add a constraint class to this relationship constraint.
        /// </summary> 
        /// <param name="classConstraint">The <see cref="ECClass"/> to add to this constraint.</param>
        /// <returns>
        /// A <see cref="IECRelationshipConstraintClass"/> representing the constrain and any additional properties (keyset) for this <see cref="ECRelationshipConstraint"/>.
        /// </returns>
        /// <exception cref="ECObjectsException.ArgumentError">
        /// Thrown if the <code>classConstraint</code> parameter is null.
        /// </exception>
        public virtual IECRelationshipConstraintClass AddClass(IECClass classConstraint)
            {
            if (null == classConstraint)
                throw new ECObjectsException.ArgumentError(ECObjectsError.CantBeNullExceptionMessage, "classConstraint");

            IECRelationshipConstraintClass constraintClass = null;
            if (null == m_constraintClasses) // Create container if needed only
                {
                // Classes are compared with ECClassComparer, not by reference, so equal classes
                // from different objects count as one.
                m_constraintClasses = new Dictionary<IECClass, IECRelationshipConstraintClass> (new ECClassComparer());
                }
            // AnyClass is a placeholder that any concrete class replaces. It is removed on every
            // call, even when the class being added is already present. Adding AnyClass itself
            // therefore replaces its old entry and drops its keys.
            if (m_constraintClasses.ContainsKey (Bentley.ECObjects.Standards.StandardClassesHelper.AnyClass))
                {
                m_constraintClasses.Remove (Bentley.ECObjects.Standards.StandardClassesHelper.AnyClass);
                }
            // Re-adding an existing class returns the existing entry, so its key properties
            // survive.
            if (false == m_constraintClasses.ContainsKey(classConstraint))  // Only add if not already there
                {
                // A non-multiple constraint drops all earlier classes, so it holds at most one
                // class.
                if (!IsMultiple)
                    m_constraintClasses.Clear();
                constraintClass = new ECRelationshipConstraintClass(classConstraint);
                m_constraintClasses.Add(classConstraint, constraintClass);
                }
            else
                constraintClass = m_constraintClasses[classConstraint];

            return constraintClass;
            }
        /// <summary>
        /// Removes an <see cref="ECClass"/> from the ConstraintSet of this <see cref="ECRelationshipConstraint"/>.
        /// </summary>
        /// <param name="classConstraint">The <see cref="IECClass"/> to remove from this constraint.</param>
        public virtual void RemoveClass(IECClass classConstraint)
            {
            if (null == classConstraint)
                throw new ECObjectsException.ArgumentError(ECObjectsError.CantBeNullExceptionMessage, "classConstraint");

            if (null == m_constraintClasses)
                return;

            // Removing a class that is not present does nothing.
            m_constraintClasses.Remove(classConstraint);
            }

        /// <summary>
        /// Removes all classes from the ConstraintSet of this <see cref="ECRelationshipConstraint"/>.
        /// </summary>
        public virtual void ClearClasses()
            {
            if (null == m_constraintClasses)
                return;

            m_constraintClasses.Clear();
            }

        /// <summary>
        /// Returns the number of <see cref="ECClassConstraint"/> objects in the ConstraintSet of this <see cref="ECRelationshipConstraint"/>.
        /// </summary>
        public virtual int GetClassCount()
            {
            if (null == m_constraintClasses)
                return 0;

            return m_constraintClasses.Count;
            }

        /// <summary>
        /// True if an ECClass of this name is found in the ConstraintSet.
        /// </summary>
        /// <param name="className">The name of the <see cref="ECClass"/> to search for.</param>
        public virtual bool ContainsClass(IECClass className)
            {
            if (null == m_constraintClasses)
                return false;

            if (m_constraintClasses.ContainsKey(className))
                return true;

            return false;
            }

        internal IECRelationshipClass RelationshipClass
            {
            get { return m_relClass; }
            }

        /// <summary>
        /// Determines if the specified <see cref="ECClass"/> is constrained by this <see cref="ECRelationshipConstraint"/>
        /// </summary>
        /// <param name="ecClass">The <see cref="ECClass"/> to find in this <see cref="ECRelationshipConstraint"/></param>
        /// <returns>Returns true if the <code>ecClass</code> is constrained by this <see cref="ECRelationshipConstraint"/></returns>
        public virtual bool SupportsClass(IECClass ecClass)
            {
            if (null == ecClass)
                return false;

            if (null == m_constraintClasses)
                return false;

            // AnyClass matches everything only when it is the sole entry.
            if (m_constraintClasses.Count == 1 && m_constraintClasses.ContainsKey (Bentley.ECObjects.Standards.StandardClassesHelper.AnyClass))
                return true;

            if (m_constraintClasses.ContainsKey(ecClass))
                return true;

            // With polymorphism on (the default), a class derived from any listed class is
            // supported. This loops over every entry, so the cost grows with the class count.
            if (m_isPolymorphic)
                {
                foreach (IECClass constraint in m_constraintClasses.Keys)
                    {
                    if (ecClass.Is(constraint))
                        return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// returns true if any <see cref="ECClass"/> entry in this <see cref="ECRelationshipConstraint"/>
        /// declares any KeyProperty.
        /// </summary>
        public virtual bool HasClassKeys()
            {
            if (null == m_constraintClasses)
                return false;

            foreach (IECRelationshipConstraintClass constraint in m_constraintClasses.Values)
                {
                if (constraint.CountKeyProperties() > 0)
                    return true;
                }
            return false;
            }

        /// <summary>
        /// Gets a list of IECRelationshipConstraintClass objects in this <see cref="ECRelationshipConstraint"/>.
        /// </summary>
        public virtual IECRelationshipConstraintClass[] GetClasses()
            {
            // Returns an empty array, not null, before any class is added. Order follows the
            // dictionary, so it is not guaranteed to match insertion order.
            IECRelationshipConstraintClass[] theClasses = new ECRelationshipConstraintClass[0];
            if (null == m_constraintClasses)
                return theClasses;
            theClasses = new IECRelationshipConstraintClass[m_constraintClasses.Count];
            this.m_constraintClasses.Values.CopyTo(theClasses, 0);
            return theClasses;
            }

        /// <summary>
        /// Gets or Sets the Role Label
        /// </summary>
        public virtual string RoleLabel
            {
            get
                {
                // first look up the display label from schema resource
                bool success = null != RelationshipClass && null != RelationshipClass.Schema;
                if (success)
                {
                    IHaveResources containerSchema = RelationshipClass.Schema as IHaveResources;
                    if (containerSchema != null)
                    {
                        string roleLabel;
                        // The key follows whether this constraint is the source or the target.
                        if (m_relClass.Target == (IECRelationshipConstraint)this)
                            roleLabel = (RelationshipClass.Schema as IHaveResources).ResourceManager.GetString(SchemaResourceStringFormater.FormatRelationshipClassTargetRoleLabel(RelationshipClass.Schema.FullName, RelationshipClass.Name), CultureInfo.CurrentUICulture);
                        else
                            roleLabel = (RelationshipClass.Schema as IHaveResources).ResourceManager.GetString(SchemaResourceStringFormater.FormatRelationshipClassSourceRoleLabel(RelationshipClass.Schema.FullName, RelationshipClass.Name), CultureInfo.CurrentUICulture);

                        // An empty resource string counts as missing, and lookup falls through to
                        // the stored label.
                        if (!String.IsNullOrEmpty(roleLabel))
                            return roleLabel;
                    }
                }

                // A stored label is used only when schema resources give none.
                if (!string.IsNullOrEmpty(m_roleLabel))
                    return m_roleLabel;

                //If the RoleLabel is not defined in the ECSchema resources or the schema storage, then generate the value.
                //This is a temporary step to ensure that the legacy support for the default values of the role labels.
                if (m_relClass.Target == (IECRelationshipConstraint)this)
                    return (String.Format("{0} ({1})", m_relClass.DisplayLabel, ECObjects.GetLocalizedString("RoleLabel_Reversed")));

                return m_relClass.DisplayLabel;
                }

            set
                {
                m_roleLabel = value;
                }
            }

        /// <summary>
        /// Gets the Cardinality
        /// </summary>
        public virtual IECRelationshipCardinality Cardinality
            {
            get
                {
                if (null != m_cardinality)
                    return m_cardinality;

                // When unset, the shared ZeroOne instance is returned, shown as (0,1).
                return RelationshipCardinality.DefaultCardinality;
                }
            set
                {
                m_cardinality = value;
                }
            }

        /// <summary>
        /// Gets or Sets the IsPolymorphic bool.
        /// </summary> 
        /// <defaultvalue>true</defaultvalue>
        public virtual bool IsPolymorphic
            {
            get { return this.m_isPolymorphic; }
            set
                {
                this.m_isPolymorphic = value;
                }
            }
        /// <summary>Indicates whether classes derived from the constraint classes are also supported.</summary>
        protected bool m_isPolymorphic = true;

        /// <summary>
        /// Writes to the output from a <see cref="TextWriter"/>.
        /// </summary>
        /// <param name="output">The TextWriter to receive the output text.</param>
        /// <param name="linePrefix">A string that is to be prefixed to each line in the output.</param>
        public override void Dump(System.IO.TextWriter output, string linePrefix)
            {
            base.Dump(output, linePrefix);

            if (null == linePrefix)
                linePrefix = "";

            output.WriteLine("{0}RoleLabel = <{1}>", linePrefix, this.RoleLabel);
            // Cardinality is never null here, because the getter falls back to the default.
            string cardinalityAsString = this.Cardinality.ToString();
            output.WriteLine("{0}Cardinality = <{1}>", linePrefix, cardinalityAsString);
            output.WriteLine("{0}IsPolymorphic = <{1}>", linePrefix, this.IsPolymorphic);
            output.WriteLine("{0}IsMultiple = <{1}>", linePrefix, this.IsMultiple);

            string thisLinePrefix = linePrefix + "  ";
            int instanceNumber = 0;
            foreach (IECRelationshipConstraintClass constraintClass in this.GetClasses())
                {
                output.WriteLine("{0}Class[{1}]:", linePrefix, instanceNumber);
                if (null != constraintClass)
                    {
                    constraintClass.Dump(output, thisLinePrefix);
                    }
                else
                    output.WriteLine("{0} null", thisLinePrefix);
                instanceNumber++;
                }
            }

        /// <summary>
        /// Validates if a Role Label is defined
        /// </summary>
        public bool IsRoleLabelDefined
            {
            get { return !string.IsNullOrEmpty(m_roleLabel); }
            }
        }

    /// <summary>
    /// Represents a class that stores the cardinality of a relationship constraint.
    /// </summary>
    public class RelationshipCardinality : IECRelationshipCardinality
        {
        /// <summary>
        /// An upper limit of Unbounded is written as "N", and Parse accepts "n" or "N" back.
        /// </summary>
        private const string UnboundedAsString = "N";

        /// <summary>
        /// unbounded
        /// </summary>
        public const int Unbounded = Int32.MaxValue;

        private int m_lowerLimit;
        private int m_upperLimit;

        /// <summary>
        /// These shared instances are returned by Parse and the static properties, so they must not
        /// be changed.
        /// </summary>
        private static RelationshipCardinality s_zeroOneCardinality = new RelationshipCardinality(StandardCardinality.ZeroOne);
        private static RelationshipCardinality s_zeroManyCardinality = new RelationshipCardinality(StandardCardinality.ZeroMany);
        private static RelationshipCardinality s_oneOneCardinality = new RelationshipCardinality(StandardCardinality.OneOne);
        private static RelationshipCardinality s_oneManyCardinality = new RelationshipCardinality(StandardCardinality.OneMany);

        /// <summary>
        /// The pattern is unanchored, so text around the first (m,n) match is ignored. Example:
        /// "x(0,5)y" parses as (0,5). Spaces are stripped before matching.
        /// </summary>
        private static System.Text.RegularExpressions.Regex s_cardinalityFormat = new System.Text.RegularExpressions.Regex(@"\((?<LowerLimit>[0-9]+),(?<UpperLimit>[0-9]+|n|N)\)");

        /// <summary>
        /// Constructs a new instance of the <see cref="RelationshipCardinality"/> class
        /// </summary>
        public RelationshipCardinality()
            {
            m_lowerLimit = 0;
            // The parameterless constructor matches the default (0,1).
            m_upperLimit = 1;
            }

        /// <summary>
        /// Constructs a new instance of the <see cref="RelationshipCardinality"/> class.
        /// </summary>
        /// <param name="lowerLimit">The minimum number of <see cref="IECClass"/>es allowed in this constraint.</param>
        /// <param name="upperLimit">The maximum number of <see cref="IECClass"/>es allowed in this constraint</param>
        public RelationshipCardinality(int lowerLimit, int upperLimit)
            {
            // The order check runs first, so (3,2) reports the order error. (0,0) fails only on
            // the upper-limit rule.
            if (lowerLimit > upperLimit)
                throw new ECObjectsException.ArgumentError("Cardinality's upper limit must be greater or equal to lower limit.");

            if (lowerLimit < 0)
                throw new ECObjectsException.ArgumentError("Cardinality's lower limit must be greater or equal to 0.");

            if (upperLimit <= 0)
                throw new ECObjectsException.ArgumentError("Cardinality's upper limit must be greater than 0.");

            m_lowerLimit = lowerLimit;
            m_upperLimit = upperLimit;
            }

        /// <summary>
        /// Constructs a new instance of the <see cref="RelationshipCardinality"/> class
        /// </summary>
        /// <param name="standardCardinality">The standard cardinality to use as the basis of construction.</param>
        public RelationshipCardinality(StandardCardinality standardCardinality)
            {
            // An undefined enum value leaves both limits at 0.
            switch (standardCardinality)
                {
                case StandardCardinality.ZeroOne:
                    m_lowerLimit = 0;
                    m_upperLimit = 1;
                    break;
                case StandardCardinality.OneMany:
                    m_lowerLimit = 1;
                    m_upperLimit = Unbounded;
                    break;
                case StandardCardinality.ZeroMany:
                    m_lowerLimit = 0;
                    m_upperLimit = Unbounded;
                    break;
                case StandardCardinality.OneOne:
                    m_lowerLimit = 1;
                    m_upperLimit = 1;
                    break;
                }
            }

        ///<summary>
        /// Parses a cardinality from a string in the format "(m,n)" where m is the min and n is the max.
        /// </summary>
        /// <param name="cardinality">The string to parse</param>
        /// <exception cref="ECObjectsException.ArgumentError">
        /// Thrown if the <code>cardinality</code> parameter is null or invalid.
        /// </exception>
        public static RelationshipCardinality Parse(string cardinality)
            {
            if (null == cardinality)
                throw new ECObjectsException.ArgumentError(ECObjectsError.CantBeNullExceptionMessage, "cardinality");

            // All spaces are removed, so "( 1 , N )" parses like "(1,N)".
            string cardinalityAsString = cardinality.Replace(" ", "");

            //legacy support for cardinality="1"
            short cardinalityOne = 0;
            switch (cardinalityAsString)
                {
                case "1":
                    ECObjects.Logger.warning("Legacy cardinality of '1' interpreted as '(1,1)'");
                    // Returns the shared OneOne instance.
                    return RelationshipCardinality.OneOne;

                //legacy support for cardinality="UNBOUNDED" or cardinality="n"
                case "UNBOUNDED":
                case "Unbounded":
                case "unbounded":
                case "n":
                case "N":
                    ECObjects.Logger.warning("Legacy cardinality of '" + cardinality + "' interpreted as '(0,n)'");
                    return RelationshipCardinality.ZeroMany;

                default:
                    if (!cardinalityAsString.StartsWith("("))
                        {
                        // A bare number m means (0,m); "5" gives (0,5). "0" and negative numbers
                        // reach the constructor and are rejected there. Numbers outside the short
                        // range fail TryParse and are reported as invalid.
                        if (short.TryParse(cardinalityAsString, out cardinalityOne)) //legacy support for m,N
                            {
                            ECObjects.Logger.warning("Legacy cardinality of '" + cardinalityOne + "' interpreted as '(0," + cardinalityOne + ")'");
                            return new RelationshipCardinality(0, cardinalityOne);
                            }
                        throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.ArgumentError(@"Cardinality string 'cardinality='""" + cardinalityAsString + @""" is invalid."));
                        }
                    // Strings starting with "(" continue to the pattern match.
                    break;
                }

            System.Text.RegularExpressions.Match match = RelationshipCardinality.s_cardinalityFormat.Match(cardinalityAsString);

            if (false == match.Success)
                throw Bentley.Exceptions.ThrowingPolicy.Apply(new ECObjectsException.ArgumentError(@"Cardinality string 'cardinality='""" + cardinalityAsString + @""" is invalid."));

            string lowerLimitAsString = match.Groups["LowerLimit"].ToString();
            string upperLimitAsString = match.Groups["UpperLimit"].ToString();

            // A number too large for Int32 makes Convert throw an overflow exception, not an
            // ArgumentError.
            int lowerLimit = Convert.ToInt32(lowerLimitAsString);
            int upperLimit;
            // The comparison ignores case, so "n" and "N" both mean unbounded.
            if (upperLimitAsString.ToUpper() != UnboundedAsString.ToUpper())
                {
                upperLimit = Convert.ToInt32(upperLimitAsString);
                if (lowerLimit > upperLimit)
                    throw new ECObjectsException.ArgumentError("Cardinality's upper limit must be greater or equal to lower limit.");
                }
            else
                {
                upperLimit = RelationshipCardinality.Unbounded;
                }

            // The standard pairs return shared instances; any other pair builds a new object,
            // which also enforces upper > 0.
            if (0 == lowerLimit && 1 == upperLimit)
                return RelationshipCardinality.ZeroOne;
            if (0 == lowerLimit && RelationshipCardinality.Unbounded == upperLimit)
                return RelationshipCardinality.ZeroMany;
            if (1 == lowerLimit && 1 == upperLimit)
                return RelationshipCardinality.OneOne;
            if (1 == lowerLimit && RelationshipCardinality.Unbounded == upperLimit)
                return RelationshipCardinality.OneMany;

            return new RelationshipCardinality(lowerLimit, upperLimit);
            }

        ///<summary>
        /// Gets the cardinality as a string.
        /// </summary>
        public override string ToString()
            {
            // Example: lower 1 with Unbounded gives "(1,N)", and lower 2 with 7 gives "(2,7)".
            string upperLimitAsString = m_upperLimit == RelationshipCardinality.Unbounded ? UnboundedAsString : m_upperLimit.ToString();
            string cardinalityAsString = "(" + m_lowerLimit + "," + upperLimitAsString + ")";

            return cardinalityAsString;
            }

        /// <summary>
        /// Gets the lower limit of the cardinality.
        /// </summary>
        public int LowerLimit
            {
            get
                {
                return m_lowerLimit;
                }
            }

        /// <summary>
        /// Gets the upper limit of the cardinality.
        /// </summary>
        public int UpperLimit
            {
            get
                {
                return m_upperLimit;
                }
            }

        /// <summary>
        /// Gets a value that represents whether the cardinality's upper limit is bounded or unbounded. True if unbounded; false otherwise.
        /// </summary>
        public bool IsUpperLimitUnbounded()
            {
            if (UpperLimit == RelationshipCardinality.Unbounded)
                {
                return true;
                }
            return false;
            }

        /// <summary>
        /// Gets the cardinality as specified by the Standard cardinality (0..1)
        /// </summary>
        public static RelationshipCardinality ZeroOne
            {
            get { return s_zeroOneCardinality; }
            }

        /// <summary>
        /// Gets the cardinality as specified by the Standard cardinality (0..M)
        /// </summary>
        public static RelationshipCardinality ZeroMany
            {
            get { return s_zeroManyCardinality; }
            }

        /// <summary>
        /// Gets the cardinality as specified by the Standard cardinality (1..1)
        /// </summary>
        public static RelationshipCardinality OneOne
            {
            get { return s_oneOneCardinality; }
            }

        /// <summary>
        /// Gets the cardinality as specified by the Standard cardinality (1..M)
        /// </summary>
        public static RelationshipCardinality OneMany
            {
            get { return s_oneManyCardinality; }
            }

        /// <summary>
        /// Gets the default cardinality value (as per EC standard)
        /// </summary>
        public static RelationshipCardinality DefaultCardinality
            {
            // The default is the same shared object as ZeroOne.
            get { return s_zeroOneCardinality; }
            }
        }
    }
