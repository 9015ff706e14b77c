using System;
using System.Collections.Generic;
using System.Collections;
using System.Text.RegularExpressions;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Represents the name and direction of a relationship path segment.
    /// </summary>
    public class RelatedClassSpecifier : Bentley.ECObjects.Schema.DirectedRelationship
        {
        private Schema.IECClass m_relatedClass;

        /// <summary>
        /// Leaves all properties unset. Derived classes must assign them through the protected
        /// setters.
        /// </summary>
        protected RelatedClassSpecifier()
            {
            }

        /// <summary>
        /// Initializes a new instance of the RelatedClassSpecifier class.
        /// </summary>
        /// <param name="defaultSchema">The <see cref="Schema.IECSchema"/> to which this <see cref="RelatedClassSpecifier"/>'s relationship class belongs.</param>
        /// <param name="schemaContext">The object to use to locate the requested schema.  This can be a <see cref="Schema.SchemaContext"/> or an <see cref="ECSchemaReferenceList"/>.  If this attribute is null, the default <see cref="Schema.SchemaContext"/> will be used.</param>
        /// <param name="accessor">The string to parse into a <see cref="RelatedClassSpecifier"/>.</param>
        public RelatedClassSpecifier (Schema.IECSchema defaultSchema, object schemaContext, string accessor)
            {
            if (null == accessor)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "accessor");

            if (accessor.Equals (string.Empty))
                throw new ECObjectsException.ArgumentError ("CantBeEmptyExceptionMessage", "accessor");

            int idxDirection;
            RelatedInstanceDirection direction;
            // IndexOf must be greater than zero, so a marker at position 0 (an empty relationship
            // class name) is rejected. ":0:" is searched first, so if both markers appear, Forward
            // wins whenever ":0:" is present anywhere.
            if ((idxDirection = accessor.IndexOf (":0:")) > 0)
                direction = RelatedInstanceDirection.Forward;
            else if ((idxDirection = accessor.IndexOf (":1:")) > 0)
                direction = RelatedInstanceDirection.Backward;
            else
                throw new ECObjectsException.ArgumentError ("InvalidRelationshipAccessorExceptionMessage", accessor);

            // Any schema prefix stays inside these names and is left to ResolveClass.
            string relClassName = accessor.Substring (0, idxDirection);
            // Skip the three-character marker. For "Rel:0:Cls", idxDirection is 3, the
            // relationship class name is "Rel" and the related class name is "Cls".
            string relatedClassName = accessor.Substring (idxDirection + 3);
            this.ConstructFromStrings (defaultSchema, schemaContext, relClassName, direction, relatedClassName);
            }

        /// <summary>
        /// Initializes a new instance of the RelatedClassSpecifier class with the specified relationship class name, direction, and related class name.
        /// </summary>
        /// <param name="defaultSchema">The <see cref="Schema.IECSchema"/> to which this <see cref="RelatedClassSpecifier"/>'s relationship class belongs.</param>
        /// <param name="schemaContext">The object to use to locate the requested schema.  This can be a <see cref="Schema.SchemaContext"/> or an <see cref="ECSchemaReferenceList"/>.  If this attribute is null, the default <see cref="Schema.SchemaContext"/> will be used.</param>
        /// <param name="relationshipClass">The name of the relationship class that makes up the first part of the related class specifier.</param>
        /// <param name="direction">The <see cref="RelatedInstanceDirection"/> of this relationship.</param>
        /// <param name="relatedClass">The name of the related <see cref="Schema.IECClass"/> (the second part of the relationship specifier).</param>
        public RelatedClassSpecifier (Schema.IECSchema defaultSchema, object schemaContext, string relationshipClass, RelatedInstanceDirection direction, string relatedClass)
            {
            this.ConstructFromStrings (defaultSchema, schemaContext, relationshipClass,
                direction, relatedClass);
            }

        /// <summary>
        /// Initializes a new instance of the RelatedClassSpecifier class with the specified relationship class, direction, and related class.
        /// </summary>
        /// <param name="relationshipClass">The <see cref="Schema.IECRelationshipClass"/> of this specifier.</param>
        /// <param name="relatedDirection">The specifier's <see cref="RelatedClassSpecifier.RelatedDirection"/> relative to the relationship's <see cref="Schema.IECClass.Source"/> and <see cref="Schema.IECClass.Target"/>.</param>
        /// <param name="relatedClass">The <see cref="Schema.IECClass"/> to which the relationship structure locates.</param>
        public RelatedClassSpecifier (Schema.IECRelationshipClass relationshipClass, RelatedInstanceDirection relatedDirection, Schema.IECClass relatedClass)
            {
            this.InitializeProperties (relationshipClass, relatedDirection, relatedClass);
            }

        private void ConstructFromStrings (Schema.IECSchema defaultSchema, object schemaContext, string relationshipClassName, RelatedInstanceDirection direction, string relatedClassName)
            {
            // The cast throws if the resolved class is not a relationship class.
            Schema.IECRelationshipClass relClass = (Schema.IECRelationshipClass) ECObjects.ResolveClass (relationshipClassName, schemaContext, defaultSchema);
            Schema.IECClass relatedClass = ECObjects.ResolveClass (relatedClassName, schemaContext, defaultSchema);

            this.InitializeProperties (relClass, direction, relatedClass);
            }

        private void InitializeProperties (Schema.IECRelationshipClass relationshipClass, RelatedInstanceDirection relatedDirection, Schema.IECClass relatedClass)
            {
            // The setters reject null, so a class that fails to resolve stops construction here,
            // before the constraint check.
            this.RelationshipClass = relationshipClass;
            this.RelatedDirection = relatedDirection;
            this.RelatedClass = relatedClass;

            // Forward means the related class must be accepted by the relationship's Target
            // constraint, and Backward by its Source constraint. A mismatch throws after the
            // properties have already been assigned.
            switch (this.RelatedDirection)
                {
                case RelatedInstanceDirection.Forward:
                    if (!this.RelationshipClass.Target.SupportsClass (this.RelatedClass))
                        throw new ECObjectsException.ArgumentError (GenerateInvalidRelationshipConstraintClassExceptionMessage (this.RelationshipClass, this.RelatedClass, "Target"));
                    break;

                case RelatedInstanceDirection.Backward:
                    if (!this.RelationshipClass.Source.SupportsClass (this.RelatedClass))
                        throw new ECObjectsException.ArgumentError (GenerateInvalidRelationshipConstraintClassExceptionMessage (this.RelationshipClass, this.RelatedClass, "Source"));
                    break;
                }
            }

        private static string GenerateInvalidRelationshipConstraintClassExceptionMessage (Schema.IECRelationshipClass relationshipClass, Schema.IECClass relatedClass, string constraintSideString)
            {
            // Null arguments become the text "null", so the message can still be built while
            // reporting bad input.
            string relatedSchemaName = (null == relatedClass || null == relatedClass.Schema) ? "null" : relatedClass.Schema.FullName;
            string relatedClassName = (null == relatedClass) ? "null" : relatedClass.Name;
            string relationshipSchemaName = (null == relationshipClass || null == relationshipClass.Schema) ? "null" : relationshipClass.Schema.FullName;
            string relationshipClassName = (null == relationshipClass) ? "null" : relationshipClass.Name;
            // The constraint side is itself localized, so "Target" and "Source" are resource keys,
            // not literal text.
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, Bentley.ECObjects.ECObjects.GetLocalizedString ("InvalidRelationshipConstraintClass"), relatedSchemaName, relatedClassName, ECObjects.GetLocalizedString (constraintSideString), relationshipSchemaName, relationshipClassName);
            }

        /// <summary>
        /// Gets or protected sets the <see cref="Schema.IECRelationshipClass"/> for this instance.
        /// </summary>
        /// <value>The <see cref="Schema.IECRelationshipClass"/> for this instance.</value>
        /// <remarks>Defines the <see cref="IECRelationshipClass"/> for this <see cref="RelatedClassSpecifier"/>.</remarks>
        public Schema.IECRelationshipClass RelationshipClass
            {
            get { return m_relationshipClass; }
            protected set
                {
                if (null == value)
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "RelationshipClass");

                m_relationshipClass = value;
                }
            }

        /// <summary>
        /// Gets or protected sets the value that represents the direction of this relationship.
        /// </summary>
        /// <value>One of the <see cref="RelatedInstanceDirection"/> enumeration values that defines the direction of this relationship.</value>
        public RelatedInstanceDirection RelatedDirection
            {
            get { return m_relatedDirection; }
            protected set { m_relatedDirection = value; }
            }
        /// <summary>
        /// Gets or protected sets the final <see cref="Schema.IECClass"/> of this instance.
        /// </summary>
        /// <value>This last portion of this instance, in which the relationship terminates.</value>
        public Schema.IECClass RelatedClass
            {
            get { return m_relatedClass; }
            protected set
                {
                if (null == value)
                    throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "RelatedClass");

                m_relatedClass = value;
                }
            }

        /// <summary>
        /// Gets the formated string version of the <see cref="RelatedClassSpecifier"/>.
        /// </summary>
        /// <remarks>This string is constructed in the form of Schema[version]:RelationshipClass:[0]:[1]:RelatedClass.</remarks>
        /// <returns>The formated string.</returns>
        /// <example>
        /// <code>
        /// /*----------------------------------------------------------------------------
        /// ; Sample of a formated string.
        /// ;----------------------------------------------------------------------------*/
        ///
        /// SchemaName[0]:MyTargetRelClass:0:MyTargetClass
        /// </code>
        /// </example>
        public override string ToString ()
            {
            return FormatString (RelationshipClass, this.RelatedDirection, RelatedClass);
            }

        /// <summary>
        /// Creates a formated string based on the specified parameters.
        /// </summary>
        /// <param name="relationshipClass">The specifier's <see cref="IECRelationshipClass"/>.</param>
        /// <param name="direction">The <see cref="RelatedInstanceDirection"/> of this relationship.</param>
        /// <param name="relatedClass">The name of the related class (the second part of the relationship specifier).</param>
        /// <returns>The formated string.</returns>
        /// <example>
        /// <code>
        /// /*----------------------------------------------------------------------------
        /// ; Sample of a formated string.
        /// ;----------------------------------------------------------------------------*/
        ///
        /// SchemaName[0]:MyTargetRelClass:0:MyTargetClass
        /// </code>
        /// </example>
        public static string FormatString (string relationshipClass, RelatedInstanceDirection direction,
                                           string relatedClass)
            {
            return FormatString (null, relationshipClass, direction, null, relatedClass);
            }

        /// <summary>
        /// Creates a formated string based on the specified parameters.
        /// </summary>
        /// <param name="relationshipClassSchema">The schema of the <see cref="IECRelationshipClass"/> (the first part of the relationship specifier).</param>
        /// <param name="relationshipClass">The <see cref="IECRelationshipClass"/> of the specifier.</param>
        /// <param name="direction">The <see cref="RelatedInstanceDirection"/> of this relationship.</param>
        /// <param name="relatedClassSchema">The schema of the related class (the second part of the relationship specifier).</param>
        /// <param name="relatedClass">The name of the related class (the second part of the relationship specifier).</param>
        /// <returns>The formated string.</returns>
        /// <example>
        /// <code>
        /// /*----------------------------------------------------------------------------
        /// ; Sample of a formated string.
        /// ;----------------------------------------------------------------------------*/
        ///
        /// SchemaName[0]:MyTargetRelClass:0:MyTargetClass
        /// </code>
        /// </example>
        public static string FormatString (string relationshipClassSchema, string relationshipClass, RelatedInstanceDirection direction,
                                           string relatedClassSchema, string relatedClass)
            {
            System.Text.StringBuilder sb = new System.Text.StringBuilder ();

            // The schema prefix is optional. With schemas given, the output looks like
            // "S:Rel:0:T:Cls". Without them it is "Rel:0:Cls".
            if (null != relationshipClassSchema && relationshipClassSchema != string.Empty)
                {
                sb.Append (relationshipClassSchema);
                sb.Append (":");
                }

            // Both the null check and the empty check report the same "cannot be null" message.
            if (null == relationshipClass || relationshipClass == string.Empty)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relationshipClass");

            sb.Append (relationshipClass);
            // Any direction other than Forward is written as ":1:".
            sb.Append ((direction == RelatedInstanceDirection.Forward) ? ":0:" : ":1:");

            if (null != relatedClassSchema && relatedClassSchema != string.Empty)
                {
                sb.Append (relatedClassSchema);
                sb.Append (":");
                }

            if (null == relatedClass || relatedClass == string.Empty)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relatedClass");

            sb.Append (relatedClass);
            return sb.ToString ();
            }

        /// <summary>
        /// Creates a formated string based on the specified parameters.
        /// </summary>
        /// <param name="relationshipClass">The <see cref="IECRelationshipClass"/> of the specifier.</param>
        /// <param name="direction">The <see cref="RelatedInstanceDirection"/> of this relationship.</param>
        /// <param name="relatedClass">The <see cref="IECClass"/> of the specifier.</param>
        /// <returns>The formated string.</returns>
        /// <remarks>This <b>static</b> overload generates a formated string from the <see cref="RelatedClassSpecifier.RelationshipClass"/> and the <see cref="RelatedClassSpecifier.RelatedClass"/>.</remarks>
        /// <example>
        /// <code>
        /// /*----------------------------------------------------------------------------
        /// ; Sample of a formated string.
        /// ;----------------------------------------------------------------------------*/
        ///
        /// SchemaName[0]:MyTargetRelClass:0:MyTargetClass
        /// </code>
        /// </example>
        public static string FormatString (Schema.IECRelationshipClass relationshipClass, RelatedInstanceDirection direction,
                                           Schema.IECClass relatedClass)
            {
            if (null == relationshipClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relationshipClass");

            if (null == relatedClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relatedClass");

            // Uses the short schema Name, not FullName, so the string carries no version.
            return FormatString (relationshipClass.Schema.Name, relationshipClass.Name, direction, relatedClass.Schema.Name, relatedClass.Name);
            }

        /// <summary>
        /// Two null specifiers count as equal, but a single null does not. StartLocation and Length
        /// are not compared.
        /// </summary>
        internal static bool AreEqual (RelatedClassSpecifier specifierA, RelatedClassSpecifier specifierB)
            {
            if (null == specifierA && null == specifierB)
                return true;
            if (null == specifierA || null == specifierB)
                return false;
            if (specifierA.RelatedDirection != specifierB.RelatedDirection
                || !Bentley.ECObjects.Schema.ECClassHelper.AreEqual (specifierA.RelatedClass, specifierB.RelatedClass)
                || !Bentley.ECObjects.Schema.ECClassHelper.AreEqual (specifierA.RelationshipClass, specifierB.RelationshipClass)
                )
                {
                return false;
                }

            return true;
            }

        /// <summary>
        /// Position of this specifier within a parsed accessor string. Nothing in this class sets
        /// it.
        /// </summary>
        int m_startLocation;
        internal int StartLocation
            {
            get { return m_startLocation; }
            set { m_startLocation = value; }
            }

        int m_length;
        internal int Length
            {
            get { return m_length; }
            set { m_length = value; }
            }
        }


    /// <summary>
    /// Provides convenient, house-keeping operations for dealing with ECRelationship
    /// instances.
    /// </summary>
    public static class ECRelationshipUtility
        {
        /// <summary>
        /// Gets the parent <see cref="Schema.IECRelationshipConstraint"/> of a given <see cref="Schema.IECRelationshipClass"/>.
        /// </summary>
        /// <param name="relationshipClass">The <see cref="Schema.IECRelationshipClass"/> from which to get the parent constraint.</param>
        /// <returns>The parent <see cref="Schema.IECRelationshipConstraint"/>.</returns>
        public static Schema.IECRelationshipConstraint GetParentConstraint (Schema.IECRelationshipClass relationshipClass)
            {
            if (null == relationshipClass)
                throw Exceptions.ThrowingPolicy.Apply (new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relationshipClass"));

            // The parent is the side the strength points away from: Source for Forward and Target
            // for Backward. GetChildConstraint returns the opposite side.
            return (relationshipClass.StrengthDirection == RelatedInstanceDirection.Forward) ? relationshipClass.Source : relationshipClass.Target;
            }

        /// <summary>
        /// Gets the child <see cref="Schema.IECRelationshipConstraint"/> of a given <see cref="Schema.IECRelationshipClass"/>.
        /// </summary>
        /// <param name="relationshipClass">The <see cref="Schema.IECRelationshipClass"/> from which to get the child constraint.</param>
        /// <returns>The child <see cref="Schema.IECRelationshipConstraint"/>.</returns>
        public static Schema.IECRelationshipConstraint GetChildConstraint (Schema.IECRelationshipClass relationshipClass)
            {
            if (null == relationshipClass)
                throw Exceptions.ThrowingPolicy.Apply (new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relationshipClass"));

            return (relationshipClass.StrengthDirection == RelatedInstanceDirection.Forward) ? relationshipClass.Target : relationshipClass.Source;
            }

        /// <summary>
        /// Gets a property value that may be on a related instance.
        /// </summary>
        public static IECPropertyValue GetRelatedPropertyValue (this IECInstance instance, string propertyAccessor, object schemaContext)
            {
            return GetRelatedPropertyValue (instance, propertyAccessor, schemaContext, false);
            }

        /// <summary>
        /// Needs at least one character on each side of ":0:" or ":1:", so "Rel:0:Cls" matches and
        /// ":0:Cls" does not. The pattern is unanchored, so a longer dotted path also matches.
        /// </summary>
        private static System.Text.RegularExpressions.Regex s_relationshipAccessorMatcher
            = new System.Text.RegularExpressions.Regex (@".+:(0|1):.+", System.Text.RegularExpressions.RegexOptions.Compiled | System.Text.RegularExpressions.RegexOptions.CultureInvariant);

        public static bool IsRelationshipAccessor (string propertyAccessor)
            {
            if (null != propertyAccessor && s_relationshipAccessorMatcher.IsMatch (propertyAccessor))
                return true;

            return false;
            }

        /// <summary>
        /// Gets a property value that may be on a related instance.
        /// </summary>
        public static IECPropertyValue GetRelatedPropertyValue (IECInstance instance, string propertyAccessor, object schemaContext, bool create)
            {
            IECInstance ignoredRelatedInstance;
            return GetRelatedPropertyValue (instance, propertyAccessor, schemaContext, create, out ignoredRelatedInstance);
            }

        /// <summary>
        /// Gets a property value that may be on a related instance.
        /// </summary>
        public static IECPropertyValue GetRelatedPropertyValue (IECInstance instance, string propertyAccessor, object schemaContext, bool create, out IECInstance relatedInstance)
            {
            if (null == instance)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "instance");

            relatedInstance = null;

            // A null or empty accessor is handed to the instance unchanged, and no related lookup
            // is made.
            if (string.IsNullOrEmpty (propertyAccessor))
                return instance.GetPropertyValue (propertyAccessor);

            // Only the text before the first "." is examined. If it carries no direction marker,
            // the whole accessor, dots included, is treated as a property on this instance.
            int idx = propertyAccessor.IndexOf (".");
            if (idx > -1)
                {
                string relationshipAccessor = propertyAccessor.Substring (0, idx);

                if (relationshipAccessor.IndexOf (":0:") > -1 || relationshipAccessor.IndexOf (":1:") > -1)
                    {
                    RelatedClassSpecifier specifier = new RelatedClassSpecifier (instance.ClassDefinition.Schema, schemaContext, relationshipAccessor);
                    IEnumerator result = instance.GetRelationshipInstances ().GetRelatedInstances (specifier.RelationshipClass, specifier.RelatedDirection, specifier.RelatedClass).GetEnumerator ();
                    // Only the first related instance is followed. Each recursion consumes one
                    // dotted segment, so "A:0:B.C:0:D.Prop" walks two levels and then reads Prop.
                    if (result.MoveNext ())
                        return GetRelatedPropertyValue ((IECInstance) result.Current, propertyAccessor.Substring (idx + 1), schemaContext, create, out relatedInstance);
                    // Returns null when no instance is related. relatedInstance stays null in that
                    // case.
                    return null; //no other options
                    }
                }

            // Reports the instance that actually owns the returned property value.
            relatedInstance = instance;

            // With create set, the indexer is used instead of GetPropertyValue, so a value is
            // returned even when none exists yet.
            if (create)
                return instance[propertyAccessor];

            return instance.GetPropertyValue (propertyAccessor);
            }

        /// <summary>
        /// Gets a property value that may be on a related instance.
        /// </summary>
        public static IECPropertyValue GetRelatedPropertyValue (IECInstance instance, string propertyAccessor, object schemaContext,
                                                                bool create, bool multipleRelationshipInstancesAtEachLevel, out IECInstance relatedInstance)
            {
            // Only the multiple-instances path tries more than one related instance at each level.
            // The found flag it produces is discarded.
            return multipleRelationshipInstancesAtEachLevel ? GetRelatedPropertyValue (instance, propertyAccessor, schemaContext, create, out relatedInstance, out bool targetRelClassInstanceFound) : GetRelatedPropertyValue (instance, propertyAccessor, schemaContext, create, out relatedInstance);
            }

        private static IECPropertyValue GetRelatedPropertyValue (IECInstance instance, string propertyAccessor, object schemaContext, bool create, out IECInstance relatedInstance, out bool targetRelClassInstanceFound)
            {
            if (null == instance)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "instance");

            targetRelClassInstanceFound = false;
            relatedInstance = null;

            if (string.IsNullOrEmpty (propertyAccessor))
                return instance.GetPropertyValue (propertyAccessor);

            // Uses ordinal comparison, unlike the single-instance overload, so the culture cannot
            // affect the search.
            int idx = propertyAccessor.IndexOf (".", StringComparison.OrdinalIgnoreCase);
            if (idx > -1)
                {
                string relationshipAccessor = propertyAccessor.Substring (0, idx);

                if (relationshipAccessor.IndexOf (":0:", StringComparison.OrdinalIgnoreCase) > -1 || relationshipAccessor.IndexOf (":1:", StringComparison.OrdinalIgnoreCase) > -1)
                    {
                    RelatedClassSpecifier specifier = new RelatedClassSpecifier (instance.ClassDefinition.Schema, schemaContext, relationshipAccessor);
                    IEnumerator result = instance.GetRelationshipInstances ().GetRelatedInstances (specifier.RelationshipClass, specifier.RelatedDirection, specifier.RelatedClass).GetEnumerator ();
                    IECPropertyValue propValue = null;
                    // Tries each related instance in turn and stops at the first one that yields a
                    // value or sets the found flag. If every instance fails, null is returned.
                    while (result.MoveNext ())
                        {
                        propValue = GetRelatedPropertyValue ((IECInstance) result.Current, propertyAccessor.Substring (idx + 1), schemaContext, create, out relatedInstance, out targetRelClassInstanceFound);
                        if (propertyAccessor.IndexOf (".", StringComparison.OrdinalIgnoreCase) < 0)
                            targetRelClassInstanceFound = true;
                        if (propValue != null || targetRelClassInstanceFound)
                            break;
                        }
                    return propValue; //no other options
                    }
                }

            // Same ending as the single-instance overload: the current instance owns the property.
            relatedInstance = instance;

            if (create)
                return instance[propertyAccessor];

            return instance.GetPropertyValue (propertyAccessor);
            }

        /// <summary>
        /// Parses a "." delimited path of <see cref="RelatedClassSpecifier">RelationshipClassSpecifiers</see> in a string into an
        /// ordered list of RelationshipClassSpecifiers with their properties set.
        /// </summary>
        /// <param name="relatedClassAccessor">The string "." delimited path of <see cref="RelatedClassSpecifier">RelationshipClassSpecifiers</see> to parse.</param>
        /// <param name="defaultSchema">The <see cref="Schema.IECSchema"/> to use if the schema not qualifed in the string.</param>
        /// <param name="schemaContext">The object to use to locate a schema specifed in the string.</param>
        /// <param name="specifierPath">On successful return contains the ordered path of RelatedClassSpecifiers.</param>
        public static void ParseRelatedClassAccessor (string relatedClassAccessor, Schema.IECSchema defaultSchema, object schemaContext, out List<RelatedClassSpecifier> specifierPath)
            {
            if (null == relatedClassAccessor)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "relatedClassAccessor");

            int idx;
            RelatedClassSpecifier specifier = null;
            specifierPath = new List<RelatedClassSpecifier> ();
            // Each dotted segment must be a full specifier. A trailing "." leaves an empty last
            // segment, which the constructor rejects as empty.
            while ((idx = relatedClassAccessor.IndexOf (".")) > -1)
                {
                string relClass = relatedClassAccessor.Substring (0, idx);
                specifier = new RelatedClassSpecifier (defaultSchema, schemaContext, relClass);
                specifierPath.Add (specifier);
                relatedClassAccessor = relatedClassAccessor.Substring (idx + 1);
                }

            // The text after the last dot, or the whole string when there is no dot, is always
            // added. A non-empty accessor therefore always yields at least one specifier.
            specifierPath.Add (new RelatedClassSpecifier (defaultSchema, schemaContext, relatedClassAccessor));
            }

        /// <summary>
        /// Parses a  possibly dot delimited path of RelatedClassSpecifiers to a property.
        /// </summary>
        public static void ParseRelatedPropertyAccessor (string propertyAccessor, Schema.IECClass rootClass, object schemaContext, out List<RelatedClassSpecifier> specifierPath, out Schema.IECProperty property)
            {
            if (null == propertyAccessor)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "propertyAccessor");

            if (null == rootClass)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "rootClass");

            int idx;
            RelatedClassSpecifier specifier = null;
            specifierPath = new List<RelatedClassSpecifier> ();
            // A segment without a dot that still contains ":" is taken as the final specifier.
            // "Rel:0:Cls" yields one specifier and a null property.
            while (null != propertyAccessor && ((idx = propertyAccessor.IndexOf (".")) > -1 || propertyAccessor.IndexOf (":") > -1))
                {
                string relClass;
                if (idx > -1)
                    relClass = propertyAccessor.Substring (0, idx);
                else
                    relClass = propertyAccessor;

                specifier = new RelatedClassSpecifier (rootClass.Schema, schemaContext, relClass);
                specifierPath.Add (specifier);
                // A trailing dot ends the walk with no property. "Rel:0:Cls." gives a null
                // property.
                if (idx > -1 && idx < (propertyAccessor.Length - 1))
                    propertyAccessor = propertyAccessor.Substring (idx + 1);
                else
                    propertyAccessor = null;
                }

            // The property is looked up on the last specifier's related class. With no specifiers,
            // it is looked up on rootClass, so "Prop" alone resolves against rootClass.
            if (null == propertyAccessor)
                property = null;
            else if (null == specifier)
                property = rootClass[propertyAccessor];
            else
                property = specifier.RelatedClass[propertyAccessor];
            }

        /// <summary>
        /// Sets the specified related instance in the collection whose specifier is defined by the specified accessor.
        /// In general, if there is no related instance for the accessor, a related instance yet be created.  But, if
        /// there is an existing instance of one of the substructures, that instance will be set instead of adding a new
        /// one.  If an instance exists at any level of an accessor's structure, that path of the structure will be taken
        /// on to that instance.
        /// </summary>
        /// <param name="instance">The instance from which to travel down the structure specified by the string.</param>
        /// <param name="accessor">The string used to define structure's path.</param>
        /// <returns>A bool indicating whether the related instance could be set.</returns>
        /// <remarks>
        /// <para>
        /// Scenario: given a structure of Class C with a "0" direction navigational related instance to class D
        /// and a "0" direction navigational related instance to class E defined as C::0:D::0:E."  If D doesn't
        /// have a related instance of E, and you call this method with C and relatedInstance=123456, the method
        /// will create a a relationship of the specified type (andinstance) from D to 123456, adding 123456 as a
        /// target of C::0:D.
        /// </para>
        /// <para>
        /// Conversely, if D does have an E-instance, you could call this method with C and the property name and
        /// it would set the property value just as the GetRelatedInstance method would.
        /// </para>
        /// <para>
        /// The string can be a single relationship structure, or several structures separated by periods (".").
        /// The path of the specifief structures can be traced, and if the end result is not valid (e.g. C::0:V::0:P,
        /// where P is not-related to V), this method will return false and no relationships will be set.
        /// </para>
        /// <para>
        /// If the structures's path is valid, but there is no related instance to be tied into, the method will perform
        /// like the relationship structure C::0:D::0:E example above where D has no related Es.
        /// </para>
        /// </remarks>
        public static bool SetRelatedInstance (IECInstance instance, string accessor, IECInstance relatedInstance, object schemaContext)
            {
            if (null == instance)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "instance");

            if (null == accessor)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "accessor");

            // An empty accessor sets nothing and reports false instead of throwing.
            if (0 == accessor.Length)
                return false;

            string propaccssor = accessor;

            int i = accessor.IndexOf (".");
            // Only the first segment selects the relationship at this level. A dot at position 0
            // leaves the whole accessor as the segment.
            if (i > 0)
                propaccssor = accessor.Substring (0, i);

            RelatedClassSpecifier specifier = new RelatedClassSpecifier (instance.ClassDefinition.Schema, schemaContext, propaccssor);
            bool ret = false;

            IECRelationshipInstanceCollection collection = instance.GetRelationshipInstances ();
            IEnumerator result = collection.GetRelatedInstances (specifier.RelationshipClass, specifier.RelatedDirection, specifier.RelatedClass).GetEnumerator ();

            // Descends only when a related instance already exists and there is a remaining path.
            // Only the first related instance is followed.
            if (result.MoveNext () && i > -1)
                {
                // might have a sub-structure down this route, so check it out
                IECInstance relInstance = (IECInstance) result.Current;
                string structure = accessor.Substring (i + 1);
                // A remainder that is not a relationship accessor is not descended into. The set
                // then applies at this level.
                if (IsRelationshipAccessor (structure))
                    ret = SetRelatedInstance (relInstance, structure, relatedInstance, schemaContext);
                }

            // A success deeper in the path ends the call, so nothing changes at this level.
            if (ret)
                return true;
            else
                {
                // Falls back to the relationship at this level. Only the first relationship
                // instance is changed.
                IEnumerator result2 = collection.GetRelationshipInstances (specifier.RelationshipClass, specifier.RelatedDirection, specifier.RelatedClass).GetEnumerator ();

                if (result2.MoveNext ())
                    {
                    IECRelationshipInstance relInst = (IECRelationshipInstance) result2.Current;
                    // A null related instance removes every matching relationship instead of
                    // re-pointing one of them.
                    if (relatedInstance == null)
                        collection.Clear (specifier.RelationshipClass, specifier.RelatedDirection, specifier.RelatedClass);
                    else if (specifier.RelatedDirection == RelatedInstanceDirection.Forward)
                        relInst.Target = relatedInstance;
                    else
                        relInst.Source = relatedInstance;
                    return true;
                    }
                else if (null != relatedInstance)
                    {
                    // Each new relationship gets a fresh GUID string as its id.
                    collection.Add (specifier.RelationshipClass, specifier.RelatedDirection, relatedInstance, System.Guid.NewGuid().ToString());
                    return true;
                    }
                }

            return false;
            }

        /// <summary>
        /// Creates an uninitialized instance of the related class...may
        /// force a reference to a schema via the class name, as referenced
        /// relative to a relationship's schema.
        /// </summary>
        /// <param name="relationshipSchema">The <see cref="Schema.IECSchema"/> that contains the relationship's ECClass..</param>
        /// <param name="fullClassName">The name of the class the instance will respresent.</param>
        /// <param name="instanceId">The instance id string (may be empty).</param>
        /// <returns>The created instance.</returns>
        public static IECInstance CreateEmptyRelatedInstance (Schema.IECSchema relationshipSchema, string fullClassName, string instanceId, CreateInstanceDelegate createInstanceDelegate)
            {
            return CreateEmptyRelatedInstance (relationshipSchema, fullClassName, instanceId, null, createInstanceDelegate);
            }

        /// <summary>
        /// Creates an uninitialized instance of the related class...may
        /// force a reference to a schema via the class name, as referenced
        /// relative to a relationship's schema.
        /// </summary>
        /// <param name="relationshipSchema">The <see cref="Schema.IECSchema"/> that contains the relationship's ECClass..</param>
        /// <param name="fullClassName">The name of the class the instance will respresent.</param>
        /// <param name="instanceId">The instance id string (may be empty).</param>
        /// <returns>The created instance.</returns>
        public static IECInstance CreateEmptyRelatedInstance (Schema.IECSchema relationshipSchema, string fullClassName, string instanceId, object schemaContext, CreateInstanceDelegate createInstanceDelegate)
            {
            // Splits an optional schema prefix from the class name. The prefix is null when the
            // name is unqualified.
            ECObjects.ParseClassName (out string shortClassName, out string resolvedSchemaPrefix, fullClassName);
            Schema.IECSchema schema = null;
            if (resolvedSchemaPrefix != null)
                {
                // An explicit prefix is located as the latest compatible schema through
                // schemaContext and must resolve, otherwise SchemaNotFound is thrown.
                schema = ECObjects.LocateSchema (resolvedSchemaPrefix, Schema.SchemaMatchType.LatestCompatible, null, schemaContext);
                if (null == schema)
                    throw new ECObjectsException.SchemaNotFound (resolvedSchemaPrefix);
                }
            else
                {
                // Resolve the class names within the context of
                // the relationship's schema, because we don't have an
                // explict hint in the class-name as to what schema
                // it should come from
                schema = relationshipSchema;
                }

            // A class missing from the chosen schema throws. For an unqualified name, the prefix
            // in the message is null.
            Schema.IECClass relatedClass = schema.GetClass (shortClassName);
            if (null == relatedClass)
                throw new ECObjectsException (string.Format (ECObjects.GetLocalizedString ("ClassNotFoundInSchema"), shortClassName, resolvedSchemaPrefix));
            IECInstance relatedInstance = null;
            // A caller-supplied delegate replaces the class's own CreateInstance. A delegate that
            // returns null makes the method throw.
            if (null != createInstanceDelegate)
                {
                relatedInstance = createInstanceDelegate (relatedClass);
                }
            else
                {
                relatedInstance = relatedClass.CreateInstance ();
                }

            if (null == relatedInstance)
                throw new ECObjectsException (string.Format ("Unable to create instance of '{0}'", fullClassName));

            // Overwrites whatever id the factory assigned, including with an empty string.
            relatedInstance.InstanceId = instanceId;
            return relatedInstance;
            }
        /// <summary>
        /// Allows the specified ECRelationshipConstraint to be supported by any ECClass.
        /// </summary>
        public static void SetSupportForAnyClass (Schema.IECRelationshipConstraint relConstrt)
            {
            // Clearing first leaves AnyClass as the only supported class, instead of adding it
            // alongside the old ones.
            relConstrt.ClearClasses ();
            relConstrt.AddClass (Bentley.ECObjects.Standards.StandardClassesHelper.AnyClass);
            }

        internal static string GenerateInvalidRelationshipConstraintInstanceExceptionMessage (Schema.IECClass relClass, IECInstance constraintInstance, string constraintSideString)
            {
            // A null instance is reported as "null" for schema and class, and as an empty id. This
            // method dereferences ClassDefinition without checking it for null.
            string constraintSchemaName = (null == constraintInstance || null == constraintInstance.ClassDefinition.Schema) ? "null" : constraintInstance.ClassDefinition.Schema.FullName;
            string constraintClassName = (null == constraintInstance) ? "null" : constraintInstance.ClassDefinition.Name;
            string constraintInstanceId = (null == constraintInstance) ? "" : constraintInstance.InstanceId;
            string relSchemaName = (null == relClass || null == relClass.Schema) ? "null" : relClass.Schema.FullName;
            string relClassName = (null == relClass) ? "null" : relClass.Name;
            return string.Format(System.Globalization.CultureInfo.CurrentCulture, Bentley.ECObjects.ECObjects.GetLocalizedString ("InvalidRelationshipConstraintInstance"), constraintSchemaName, constraintClassName, constraintInstanceId, ECObjects.GetLocalizedString (constraintSideString), relSchemaName, relClassName);
            }
        }
    }
