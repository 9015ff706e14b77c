/*
 * Stores the property values of an instance in an OptimizedDictionary keyed by property name and
 * resolves dotted and indexed access strings against it. Owners keep a possibly null field and go
 * through the static helpers: the read helper never allocates, while the write helper allocates on
 * first use and stores the new collection back through the ref parameter. FindPropertyValue looks
 * up the first path segment, can create a missing value from the class definition, and hands the
 * rest of the path to the struct, array or primitive-struct value it finds. Clone rebuilds the
 * entries with each value cloned for a new container.
 */
using System;
using System.Collections.Generic;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Properties;
using Bentley.ECObjects.Standards;
using Bentley.Geometry.Common;
using Bentley.ECObjects.Instance;
using Bentley.Collections;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Dictionary used to hold the values of a <see cref="IECInstance" />.
    /// </summary>
    [Serializable]
    internal class ECPropertyValueCollection : Bentley.Collections.OptimizedDictionary<IECPropertyValue>, IECTrimToSize, IWriteablePropertyValueCollection, Bentley.Collections.IAddAndSetNamedValues<IECPropertyValue>
        {
        /// <summary>
        /// A null collection is not allocated here; the null case is left to OptimizedDictionary's
        /// own helper.
        /// </summary>
        public static IReadAndRemoveNamedValues<IECPropertyValue> GetToReadAndRemoveNamedValues(ECPropertyValueCollection propValueCollection)
            {
            if (null != propValueCollection)
                return propValueCollection;

            return OptimizedDictionary<IECPropertyValue>.GetToReadAndRemoveNamedValues(null);
            }

        /// <summary>
        /// Same as the sized overload with an initial size of 0.
        /// </summary>
        public static IWriteablePropertyValueCollection GetToAddAndSetNamedValues (ref ECPropertyValueCollection propValueCollection)
            {
            return GetToAddAndSetNamedValues (0, ref propValueCollection);
            }

        /// <summary>
        /// An existing collection is returned unchanged and size is ignored; otherwise a new
        /// collection of that size is written into the caller's variable, so later calls reuse it.
        /// </summary>
        public static IWriteablePropertyValueCollection GetToAddAndSetNamedValues (int size, ref ECPropertyValueCollection propValueCollection)
            {
            if (null != propValueCollection)
                return propValueCollection;

            return propValueCollection = new ECPropertyValueCollection (size);            
            }

        /// <summary>
        /// Constructors are protected, so code outside this class and its subclasses obtains a
        /// collection through GetToAddAndSetNamedValues.
        /// </summary>
        protected ECPropertyValueCollection ()
            {
            }
        
        protected ECPropertyValueCollection (int size)
            : base (size)
            {
            }

        /// <summary>
        /// Adds a <see cref="IECPropertyValue" /> to this collection.
        /// </summary>
        /// <param name="newEntry">The <see cref="IECPropertyValue" /> to add</param>
        public virtual void Add( IECPropertyValue newEntry )
            {
            if (null == newEntry)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "newEntry");

            // Entries are keyed by property name, not access string, so a second value for the
            // same property goes to the same key through the indexer.
            this[newEntry.Property.Name] = newEntry;            
            }

        /// <summary>
        /// Unlike Add there is no null check, and the dictionary's ForceAdd is used instead of the
        /// indexer.
        /// </summary>
        public void ForceAdd (IECPropertyValue newEntry)
            {
            ForceAdd (newEntry.Property.Name, newEntry);
            }

        /// <summary>
        /// Removes the given <see cref="IECPropertyValue" /> from the collection.
        /// </summary>
        /// <param name="entry">The <see cref="IECPropertyValue" /> to remove.</param>
        public virtual void Remove( IECPropertyValue entry )
            {
            if (null == entry)
                throw new ECObjectsException.ArgumentError("CantBeNullExceptionMessage", "entry");

            // Removal is by the entry's property name, so whatever value is stored under that name
            // is removed, not only this object.
            this.Remove (entry.Property.Name);
            }
        
        /// <summary>
        /// Compresses each internal property value, and compresses the indices of the property values.
        /// </summary>
        public override void TrimToSize()
            {
            IECTrimToSize trimToSize;
            // Each value that implements IECTrimToSize is trimmed before the dictionary's own
            // storage is trimmed.
            foreach (IECPropertyValue propertyValue in this.Values)
                {
                trimToSize = propertyValue as IECTrimToSize;
                if (null != trimToSize)
                    trimToSize.TrimToSize();                 
                }
            base.TrimToSize();
            }
        
        /// <summary>
        /// Finds a property by accessString
        /// </summary>
        /// <param name="accessString">String representing the path to the IECProperty.</param>        
        private IECPropertyValue FindInArray(string accessString)
            {
            // Linear scan returning the first value whose property name compares equal under the
            // culture-sensitive CompareTo, or null when none matches.
            foreach (IECPropertyValue prop in this.Values)
                {
                if (0 == prop.Property.Name.CompareTo (accessString))
                    {
                    return prop;
                    }
                }
            return null;
            }
        
        /// <summary>
        /// Finds a property by accessString
        /// </summary>
        /// <param name="accessString">String representing the path to the IECProperty.</param>
        /// <param name="createPropertyIfNotFound">If accessString is only one level, and corresponding property is not found, creates the IECPropertyValue anyway.</param>
        public IECPropertyValue FindPropertyValue (string accessString, IECClass classDefinition, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound, IECValueContainer container)
            {
            // Resolves one path segment here and recurses for the rest; returns null when the
            // segment cannot be found or created, or when the path shape does not fit the value's
            // kind.
            string remainingaccessString = null;
            bool dotSeperated = false;
            bool bracketSeperated = false;

            if (null == accessString)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "accessString");

            if (String.Empty == accessString)
               throw new ECObjectsException.ArgumentError("CantBeEmptyExceptionMessage", "accessString");

            // Only the first separator splits the path: a dot is dropped, so Pt.X gives head Pt
            // and rest X, while any other separator stays at the start of the rest, so Arr[2]
            // gives head Arr and rest [2].
            int sepIndex = accessString.IndexOfAny( ECInstance.s_splitChars );

            if (-1 != sepIndex)
                {                
                if ('.' == accessString[sepIndex])
                    {
                    remainingaccessString = accessString.Substring(sepIndex + 1);
                    accessString = accessString.Substring( 0, sepIndex );
                    dotSeperated = true;
                    }
                else
                    {
                    remainingaccessString = accessString.Substring(sepIndex);
                    accessString = accessString.Substring( 0, sepIndex );
                    bracketSeperated = true;
                    }
                }
            IECPropertyValue returnValue;
            // A missing head is created only when the class defines it; the type chooses which
            // create flag applies, and calculated properties are created regardless of the flags.
            if (true != this.TryGetValueAs (accessString, out returnValue))
                {
                IECProperty ecProperty;
                bool createStruct = false;
                bool createArray = false;
                if (null != (ecProperty = classDefinition[accessString]))
                    {
                    IECType type = ecProperty.Type;
                            
                    // A dotted path into a property that is neither an array nor an ECClass is
                    // still treated as a struct, so createStructIfNotFound rather than
                    // createPropertyIfNotFound decides creation.
                    if (type is ECArrayType)
                        createArray = true;
                    else if ((type is ECClass) || dotSeperated)
                        createStruct = true;

                    // auto-create(ed) or marked as calculated
                    if (    (createStruct && true == createStructIfNotFound) 
                        ||  (createArray && true == createArrayIfNotFound)
                        ||  (!createStruct && !createArray && true == createPropertyIfNotFound) 
                        ||  (CalculatedECPropertySpecification.ExistsOn (ecProperty)))
                        {
                        // ForceAdd keys the new value by property name, the same key the lookup
                        // above used.
                        if (null != (returnValue = ecProperty.CreateValue (container)))
                            ForceAdd (returnValue);
                        }
                    }
                }

            // Null here means the value was absent and either the class has no such property or
            // creation was not allowed.
            if (null == returnValue)
                return null;

            if (true == returnValue.IsStruct)
                {
                if (true == dotSeperated)
                    {
                    // When struct creation is allowed the nested call also allows property and
                    // array creation; otherwise the caller's flags pass through, so Pt.X with only
                    // createStructIfNotFound true still creates X.
                    return ((IECStructValue)returnValue).FindPropertyValue (remainingaccessString, 
                        createStructIfNotFound ? createStructIfNotFound : createPropertyIfNotFound, 
                        createStructIfNotFound, 
                        createStructIfNotFound ? createStructIfNotFound : createArrayIfNotFound);
                    }
                if (true == bracketSeperated)
                    {
                    //"Can't access array element off of a struct."
                    return null;
                    }
                }
            else if (returnValue.IsArray)
                {
                if (true == bracketSeperated)
                    {
                    // The rest still begins with the separator, for example [2]; allowing array
                    // creation also allows property and struct creation for the element.
                    return ((IECArrayValue)returnValue).FindPropertyValue(remainingaccessString, createArrayIfNotFound ? createArrayIfNotFound : createPropertyIfNotFound, 
                        createArrayIfNotFound ? createArrayIfNotFound : createStructIfNotFound, createArrayIfNotFound);
                    }
                if (true == dotSeperated)
                    {
                    //"Can't access struct member off of an array."
                    return null;
                    }
                }
            else 
                {
                // A primitive struct gets the rest of the path through its indexer, with a leading
                // separator after anything but a dot; a plain primitive is returned as is and the
                // rest of the path is not used.
                IECPrimitiveStructValue primStruct = returnValue as IECPrimitiveStructValue;
                if (null != primStruct)
                    {
                    if (dotSeperated || bracketSeperated)
                        return primStruct[remainingaccessString];
                    }
                }
            return returnValue;
            }

        /// <summary>
        /// Creates a clone of this collection.
        /// </summary>
        /// <returns>New instance of IECPropertyValueCollection</returns>
        public ECPropertyValueCollection Clone ( IECValueContainer container )
            {
            // We assume that the MemberwiseClone doesn't do a deep copy
            ECPropertyValueCollection clone = (ECPropertyValueCollection)this.MemberwiseClone();
            // Entries are cleared and refilled so that the clone holds cloned values rather than
            // the original ones.
            clone.Clear();
            foreach (IECPropertyValue propertyValue in this.Values)
                clone[propertyValue.Property.Name] = propertyValue.Clone ( container );
            return clone;
            }
        }
    }
