using System;
using System.Collections.Generic;
using System.Collections;
using System.Globalization;
using System.IO;
using Bentley.ECObjects.Schema;

namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// A strongly typed wrapper around a <c>ECArrayValue</c>.
    /// </summary>
    /// <remarks>
    /// Access to this class's properties when <see cref="IsNull"/> is <c>true</c> results in 
    /// <see cref="ECObjectsException.ValueIsNull"/> being thrown.
    /// </remarks>
    [Serializable()]
    public class ECArrayValue : ECPropertyValue, IECArrayValue, IECTrimToSize
        {
        /// <summary>
        /// Hides the SetArrayIndex method of the base class.
        /// </summary>
        /// <param name="arrayIndex"></param>
        public override  void SetArrayIndex (int arrayIndex)
            {
            // The intent is to discourage callers from calling this.  That isn't always possible since it is shared by all PropertyValues.
            // Currently the only situation where this is ok is re-arranging an array.
            if (ECObjects.Logger.isSeverityEnabled (Logging.SEVERITY.LOG_DEBUG))
                {
                // The stack trace is built only when debug logging is on, since capturing it costs
                // far more than the check.
                System.Diagnostics.StackTrace stackTrace = new System.Diagnostics.StackTrace ();
                ECObjects.Logger.debug (string.Format (CultureInfo.InvariantCulture, "ECArrayValue.SetArrayIndex() was incorrectly called from the following.\n{0}", new object[]{stackTrace.ToString ()}));
                }
            }

        /// <summary>
        /// Construct array value
        /// </summary>
        /// <param name="property"></param>
        /// <param name="container"></param>
        public ECArrayValue (IECProperty property, IECValueContainer container) : base (property, container, -1)
            {
            // The list starts empty; members are created lazily by GetArrayMember when an index
            // past the end is requested.
            m_entriesArray = new List<IECPropertyValue> ();
            }


        #region IECArrayValue Members
        /// <summary>
        /// Gets the indexed element of this <see cref="IECPropertyValue"/> if it is 
        /// is composed of an array of objects (<see cref="IECArrayValue"/> and <see cref="IECStructArrayValue"/>.)
        /// </summary>
        /// <value>The <see cref="IECPropertyValue"/> containing the element at the speific index.
        /// </value>
        public virtual IECPropertyValue this[int index]
            {
            get
                {
                // Reading through this indexer grows the array: asking for index 5 on an empty
                // array creates six members and raises one count notification.
                return GetArrayMember (index, true, true);
                }
             }

        /// <summary>
        /// Retrieve a member from the list
        /// </summary>
        /// <param name="index">Indexer into member list</param>
        /// <param name="createPropertyIfNotFound">True to create a new entry</param>
        /// <param name="createStructIfNotFound">True to create a new entry</param>
        /// <returns></returns>
        protected virtual IECPropertyValue GetArrayMember (int index, bool createPropertyIfNotFound, bool createStructIfNotFound)
            {
            // are we looking for something pretty specific, like is the index too high?
            int oldCount = Count;
            // The raw list count is used as the next index to create, so each new member is built
            // with its final position, 0, 1, 2 and so on.
            int loopCount = m_entriesArray.Count;
            if (index >= loopCount)
                {
                // Grows as needed - sometimes you need an item just to create the types you are looking for
                IECArrayType colType = Type as IECArrayType;
                IECType elemType = colType.ElementType;
                // Struct elements are governed by the struct flag and all other element types by
                // the property flag, so one call can create primitives while refusing structs.
                if ((elemType is IECClass) ? createStructIfNotFound : createPropertyIfNotFound)
                    {
                    while (loopCount < index + 1)
                        {                        
                        // Each member is created with the array as its container and its own
                        // position as the array index, which RemoveAt later renumbers.
                        m_entriesArray.Add (elemType.CreateArrayMember (this, loopCount));
                        loopCount++;
                        }
                    }
                else
                    {
                       // Returning null here means an index past the end is reported as not found
                       // without changing the array.
                       return null;
                    }
                }
            // The count notification fires only if members were actually added, so reading an
            // existing index raises nothing.
            if (oldCount != Count)
                {
                IECInstance inst = Instance;
                if (inst != null)
                    inst.OnECArrayCountChanged (this);
                }
            // A negative index is read as 0, so "[-1]" yields the first member, and on an empty
            // array it throws from the list rather than returning null.
            return m_entriesArray[index >= 0 ? index : 0];
            }



        /// <summary>
        /// Gets a <see cref="IECPropertyValue"/> array member, struct member, struct array member or array of struct arrays by 
        /// accessing only the value containers and not looking at the schema.
        /// </summary>
        /// <param name="memberIdentifier">Specifies the member to find.  Since this is an array type, <paramref name="memberIdentifier"/> is expected to be in the format
        /// <para>[#] [substructarray]</para>
        /// or  
        /// <para>[#].[structarray]</para>
        /// where # is a zero based index and [structarray] is a member composed of an array or structs or a struct.
        /// </param>
        /// <value>
        /// The <see cref="IECPropertyValue"/> for the <paramref name="memberIdentifier"/>specified or <c>null</c> if the <paramref name="memberIdentifier"/> wasn't 
        /// recognized.
        /// </value>
        /// <returns></returns>
        public virtual IECPropertyValue this[string accessor]
            {
            get
                {
                // All three create flags are set, so lookups through this indexer build any
                // missing members along the path.
                return FindPropertyValue (accessor, true, true, true);
                }
            }

        /// <summary>
        /// Gets a <see cref="IECPropertyValue"/> array member, struct member, struct array member or array of struct arrays by 
        /// accessing only the value containers and not looking at the schema.  If the member is not found, a null <see cref="IECPropertyValue"/> is returned.
        /// </summary>
        /// <param name="memberIdentifier">Specifies the member to find.  Since this is an array type, <paramref name="memberIdentifier"/> is expected to be in the format
        /// <para>[#] [substructarray]</para>
        /// or  
        /// <para>[#].[structarray]</para>
        /// where # is a zero based index and [structarray] is a member composed of an array or structs or a struct.
        /// </param>
        /// <value>
        /// The <see cref="IECPropertyValue"/> for the <paramref name="memberIdentifier"/>specified or <c>null</c> if the <paramref name="memberIdentifier"/> wasn't 
        /// recognized or the member is not found.
        /// </value>
        /// <returns></returns>
        public IECPropertyValue GetPropertyValue (string accessor)
            {
            // No create flags are set, so a missing member yields null and the array is left
            // unchanged.
            return FindPropertyValue (accessor, false, false, false);
            }
        
        /// <summary>
        /// Find the PropertyValue
        /// </summary>
        /// <param name="accessor"></param>
        /// <param name="createPropertyIfNotFound"></param>
        /// <param name="createStructIfNotFound"></param>
        /// <param name="createArrayIfNotFound"></param>
        /// <returns></returns>
        public virtual IECPropertyValue FindPropertyValue (string accessor, bool createPropertyIfNotFound, bool createStructIfNotFound, bool createArrayIfNotFound)
            {
            // access to entries, [n].foo, [n] and [n].[3]

            if (null == accessor)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "accessString");

            // A null accessor throws rather than returning null; this must stay before indexing
            // accessor[0], which would fail on an empty string.
            if (string.Empty == accessor)
                throw new ECObjectsException.ArgumentError ("CantBeEmptyExceptionMessage", "accessString");

            // expect to have [n]
            if (accessor[0] != '[')
                return null;

            // expect to have an ending ']'
            int closePos;
            // The first ']' closes the index, so in "[2].[3]" only "2" is parsed here and "[3]"
            // stays in the subName.
            if (-1 == (closePos = accessor.IndexOf (']')))
                return null;

            // look for an index
            string indexString = accessor.Substring (1, closePos - 1);

            // get past the close bracket, anything left is a subName
            closePos++;

            bool hasSubName = false;
            string subName = null;
            // Only a '.' after the bracket starts a subName; any other trailing text, as in
            // "[2]x", is ignored and the entry itself is returned.
            if ((accessor.Length > closePos) && ('.' == accessor[closePos]))
                {
                subName = accessor.Substring (closePos+1);
                // A trailing dot, as in "[2].", gives an empty subName and is treated as having
                // none.
                hasSubName = 0 < subName.Length;
                }
            
            int index;
            try
                {
                // Int32.Parse uses the current culture and accepts surrounding whitespace, so "[ 3
                // ]" resolves to index 3.
                index = Int32.Parse (indexString);
                }
            catch
                {
                // A malformed or overflowing index, such as "[abc]" or one larger than
                // Int32.MaxValue, is reported as not found instead of throwing.
                return null;
                }

            IECPropertyValue entry = null;
            
            // get the entry
            if (null == (entry = GetArrayMember (index, createPropertyIfNotFound, createStructIfNotFound)))
                return null;

            // do we have more to dig?
            if (hasSubName)
                {
                // if it is an IECStructValue redispatch on subName substr
                if (entry.IsStruct)
                    return ((IECStructValue)entry).FindPropertyValue (subName, createPropertyIfNotFound, createStructIfNotFound, createArrayIfNotFound);

                // see if it is a primitive struct value, which could map the remainder of the string
                IECPrimitiveStructValue psv;
                // For a member that is neither a struct nor a primitive struct, the subName is
                // dropped and the member itself is returned.
                if (null != (psv = entry as IECPrimitiveStructValue))
                    return psv[subName];
                } 

            return entry;
            }

        /// <summary>
        /// Gets whether the ECArrayValue allows members to be added or removed.
        /// </summary>
        /// <value><c>True</c> if the ECArrayValue is fixed size. <c>False</c> if it allows members to be added or removed.</value>
        /// <remarks>This value is always false since all instances of ECArrayValue are not fixed size.</remarks>
        public virtual bool IsFixedSize
            {
            get
                {
                // Because this is always false, the fixed-size guards in Add and RemoveAt never
                // throw here unless a subclass overrides it.
                return false;
                } 
            }

        /// <summary>
        /// Adds a new member onto the end of the array.
        /// </summary>
        /// <returns>The <see cref="IECPropertyValue"/> of the new member.</returns>
        /// <remarks>
        /// For ECArrayValues that have ECPrimitiveValue or ECStructValue elements, this method just calls the array property pseudo-indexer.  However
        /// for ECStructArrayValues, the type of the new member can't be determined and this doesn't work.  For ECStructArrayValues, the plural version of
        /// this method should always be called even if the new member type is the same as the array type.
        /// </remarks>
        /// <exception cref="ECObjectsException.ArrayFixedSize">Thrown if the array is fixed size.</exception>
        public virtual IECPropertyValue Add ()
            {
            if (IsFixedSize)
                {
                throw new ECObjectsException.ArrayFixedSize (Property.Name);
                }

            // Reading index Count appends one member and already raises a count notification
            // inside GetArrayMember.
            IECPropertyValue newValue = this[Count];

            // This raises a second count notification for the same append, so listeners see it
            // twice per Add.
            IECInstance inst = Instance;
            if (inst != null)
                inst.OnECArrayCountChanged (this);

            return newValue;
            }

        /// <summary>
        /// Removes the specified member from the array.
        /// </summary>
        /// <remarks>
        /// Contained values of the member will be discarded.
        /// </remarks>
        /// <exception cref="ECObjectsException.ArrayFixedSize">Thrown if ArrayFixedSize is <c>true</c>.</exception>
        /// <exception cref="ECObjectsException.OutOfBounds">Thrown if <paramref name="index"/> is not within the range of members in the array.</exception>
        public void RemoveValue (IECPropertyValue propertyValue)
            {            
            // Members are matched by reference, not by value, so an equal but distinct member is
            // not removed, and an unknown member is silently ignored.
            if (null == m_entriesArray)
                return;

            for (int index = 0; index < m_entriesArray.Count; index++)
                {
                if (ReferenceEquals (m_entriesArray[ index ], propertyValue))
                    {
                    RemoveAt (index);
                    return;
                    }
                }
            }

        /// <summary>
        /// See <see cref="RemoveValue"/>
        /// </summary>
        /// <param name="index"></param>
        public virtual void RemoveAt (int index)
            {
            if (IsFixedSize)
                {
                throw new ECObjectsException.ArrayFixedSize (Property.Name);
                }

            if (index < 0 || index >= Count)
                {
                throw new ECObjectsException.OutOfBounds (index, Property.Name);
                }
             
            // After removal every later member sits one slot lower, so their stored array indices
            // are stale until the loop below runs.
            m_entriesArray.RemoveAt (index);

            // Have to update the member variables for all entries
            int arrayIndex = 0;
            foreach (IECPropertyValue entry in m_entriesArray)
                {
                // Renumbering is the one case where SetArrayIndex is expected on members; removing
                // index 1 of four members re-stamps them as 0, 1 and 2.
                entry.SetArrayIndex (arrayIndex++);
                }

            IECInstance inst = Instance;
            if (inst != null)
                {
                inst.OnECArrayCountChanged (this);
                // A value-changed notification follows the count change so listeners can refresh
                // the array contents as well as its length.
                inst.OnECPropertyValueChanged (this);
                }
            }

        /// <summary>
        /// Inserts a new member at <paramref name="index"/>; the members from there on move up one.
        /// </summary>
        /// <exception cref="ECObjectsException.ArrayFixedSize">Thrown if the array is fixed size.</exception>
        /// <exception cref="ECObjectsException.OutOfBounds">Thrown if <paramref name="index"/> is not within 0 to Count.</exception>
        public virtual IECPropertyValue InsertAt (int index)
            {
            if (IsFixedSize)
                throw new ECObjectsException.ArrayFixedSize (Property.Name);
            if (index < 0 || index > Count)
                throw new ECObjectsException.OutOfBounds (index, Property.Name);

            IECPropertyValue newValue = ((IECArrayType) Type).ElementType.CreateArrayMember (this, index);
            m_entriesArray.Insert (index, newValue);
            for (int arrayIndex = index + 1; arrayIndex < m_entriesArray.Count; arrayIndex++)
                m_entriesArray[arrayIndex].SetArrayIndex (arrayIndex);

            IECInstance inst = Instance;
            if (inst != null)
                inst.OnECArrayCountChanged (this);
            return newValue;
            }

        /// <summary>
        /// Clear
        /// </summary>
        public virtual void Clear ()
            {
            // Removed members are dropped without being renumbered or detached; they still point
            // at this array as their container.
            m_entriesArray.Clear ();

            // done a clear needs to fire that count has changed to the new total (0)
            IECInstance inst = Instance;
            // This fires even when the array was already empty.
            if (inst != null)
                inst.OnECArrayCountChanged (this);
            }

        /// <summary>
        /// Trim the structure to its minimum size
        /// </summary>
        public virtual void TrimToSize ()
            {
            // Only the member list is shrunk; members that also support trimming are not trimmed
            // from here.
            m_entriesArray.TrimExcess ();
            }
        #endregion

        #region ECPropertyValue Overrides

        /// <summary>
        /// Gets whether the <see cref="IECPropertyValue"/> is of type <b>Array</b>.
        /// </summary>
        /// <value>
        /// <b>True</b> if the <see cref="IECPropertyValue"/> is of type <b>Array</b>. <b>False</b> otherwise.
        /// </value>
        public override bool IsArray { get { return true; } }

        /// <summary>
        /// Gets whether the <see cref="IECPropertyValue"/> is NULL.
        /// </summary>
        /// <value>
        /// <b>True</b> if the <see cref="IECPropertyValue"/> is does not contain a value. <b>False</b> otherwise.
        /// </value>
        public override bool IsNull { get { return false; } }
        
        /// <summary>
        /// Sets the <see cref="IECPropertyValue"/> to NULL.
        /// </summary>
        /// <remarks>
        /// After calling this method, <see cref="IsNull"/> will return <b>true</b> and
        /// <see cref="ECPropertyValue.LastSetFromNative"/> will return <b>true</b>.
        /// </remarks>
        public override void SetToNull ()
            {
            // An array value is never null, so this deliberately does nothing and IsNull stays
            // false.
            return;
            }

        /// <summary>
        /// Gets or sets the value as an object native the a specific type of <see cref="IECProperty"/>.
        /// </summary>
        /// <value>
        /// An object of the type specified by <see cref="IECPropertyValue.Type"/>.
        /// </value>
        /// <exception cref="ECOM.ECObjectsException.CantConvert">Thrown if you attempt to get or set the value as an object.</exception>
        public override object NativeValue
            {
            get
                {
                // An array has no single native object form, so both get and set always throw.
                throw new ECObjectsException.CantConvert (Property.Type.Name, "object");
                }
            set
                {
                throw new ECObjectsException.CantConvert ("object", Property.Type.Name);
                }
            }

        /// <summary>
        /// Gets the containing values or null. 
        /// </summary>
        /// <value>
        /// An <see cref="IECValueContainer"/> if this is a composite type
        /// or null if this represents a native value.
        /// </value>
        public override IECValueContainer ContainedValues
            {
            get { return this; }
            }

        #endregion ECPropertyValue Overrides

        #region IECValueCollection Members (subset)

        /// <summary>
        /// Gets the total number of array members.
        /// </summary>
        /// <value>The total number of array members.</value>
        public virtual Int32 Count { get { return m_entriesArray.Count; } }

        /// <summary>
        /// Gets whether access to ECArrayValue is synchronized.
        /// </summary>
        /// <value>
        /// Always returns <b>false</b>.
        /// </value>
        public virtual bool IsSynchronized { get { return false; } }

        /// <summary>
        /// Gets the object that can be used to synchronize access to the ECArrayValue.
        /// </summary>
        /// <value>
        /// This ECArrayValue
        /// </value>
        public virtual object SyncRoot { get { return this; } }

        /// <summary>
        /// Copies the elements of the <see cref="IECArrayValue"/> to an Array.
        /// </summary>
        /// <param name="target">The target array.</param>
        /// <param name="targetIndex">The starting index within the target array to begin copying.</param>
        /// <remarks>
        /// This method is only supported for arrays of Int32, string, and object.
        /// Object arrays can be used with any type of array member as nulls will be
        /// placed in the array for nulls in the member. Arrays of type string
        /// will consume the <see cref="IECPropertyValue.GetStringHandler"/>. Arrays of type int
        /// will consume the <see cref="IECPropertyValue.GetIntegerHandler"/>. Other array types are unsupported.
        /// </remarks>
        /// <exception cref="ECObjectsException.ArgumentError">
        /// <para>Thrown if <paramref name="target"/> is <b>null</b>.</para>
        /// <para>Thrown if <paramref name="targetIndex"/> is out of range.</para>
        /// <para>Thrown if target is not 1-dimensional.</para>
        /// <para>Thrown if <paramref name="targetIndex"/> is outside the lower bounds of <paramref name="target"/>.</para>
        /// <para>Thrown if <paramref name="targetIndex"/> plus the number of array memebers is outside the upper bounds of <paramref name="target"/>.</para>
        /// </exception>
        	
        public virtual void CopyTo (Array target, int targetIndex)
            {
            if (null == target)
                throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "target");

            if (targetIndex < 0)
                throw new ECObjectsException.ArgumentError ("OutOfRangeExceptionMessage", "targetIndex");

            // The checks assume a zero-based target, so for example a target of length 5 with
            // targetIndex 3 accepts at most two members.
            if (target.Rank != 1 ||
                targetIndex > target.Length ||
                (targetIndex + Count) > target.Length)
                {
                throw new ECObjectsException.ArgumentError ("IncorrectArrayExceptionMessage", "target");
                }

            Type type = target.GetType ().GetElementType ();
            int target_index = 0;

            // Only exact element types are matched, so a long[] or an object-derived array such as
            // string[] cast as Array is chosen by its real element type, and anything else throws
            // InvalidCastException.
            if (typeof (Int32) == type)
                {
                foreach (IECPropertyValue entry in this)
                    {
                    // A member that cannot convert to an integer throws part way through, leaving
                    // earlier slots already written.
                    target.SetValue (entry.IntValue, targetIndex+ target_index++);
                    }
                }
            else if (typeof (string) == type)
                {
                foreach (IECPropertyValue entry in this)
                    {
                    target.SetValue (entry.StringValue, targetIndex + target_index++);
                    }
                }
            else if (typeof (object) == type)
                {
                foreach (IECPropertyValue entry in this)
                    {
                    // For an array of arrays this reads NativeValue, which throws for nested array
                    // members.
                    target.SetValue (entry.NativeValue, targetIndex + target_index++);
                    }
                }
            else
                {
                throw new System.InvalidCastException ();
                }
            }

        #endregion

        #region IECDump members
        /// <summary>
        /// Logs information about the item
        /// </summary>
        /// <param name="output"></param>
        /// <param name="linePrefix"></param>
        public override void Dump (TextWriter output, string linePrefix)
            {
            if (linePrefix == null)
                    linePrefix = "";

            IECArrayType wh = Type as IECArrayType;
            // A type that is not an array type makes this throw, since the cast result is not
            // checked for null.
            output.WriteLine ("{0}ElementType {1}", linePrefix, wh.ElementType.Name);
            output.WriteLine ("{0}Array Elements : ", linePrefix);
            int index = 0;
            foreach (IECPropertyValue val in this)
                {
                // Each member is labelled by its position, such as "  [0]", which also prefixes
                // the lines of nested dumps.
                string addr = linePrefix + "  [" + index + "]";
                ECPrimitiveValue pv;
                if (null != (pv = val as ECPrimitiveValue))
                    output.WriteLine ("{0} : {1}", addr, pv.StringValue );
                else
                    val.Dump(output, addr);

                index++;
                }
            }
        #endregion
        #region IEnumerable<IECPropertyValue> Members

        /// <summary>
        /// Returns a strongly typed <see cref="IEnumerator"/>.
        /// </summary>
        /// <returns></returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator ()
            {
            return m_entriesArray.GetEnumerator ();
            }

        /// <summary>
        /// Returns a strongly typed enumerator, optionally including all of the defined properties in the instance
        /// </summary>
        /// <param name="includeAll">whether to return everything (undefined properties too)</param>
        /// <returns></returns>
        public virtual IEnumerator<IECPropertyValue> GetEnumerator (bool includeAll)
            {
            // includeAll has no effect on arrays; every stored member is already returned.
            return m_entriesArray.GetEnumerator ();
            }

        IEnumerator IEnumerable.GetEnumerator ()
            {
            return GetEnumerator ();
            }
        #endregion

        /// <summary>
        /// Creates a copy of this array value, with copies of its members, owned by the given container.
        /// </summary>
        /// <param name="container"></param>
        /// <returns></returns>
        public override IECPropertyValue Clone (IECValueContainer container)
            {
            // MemberwiseClone copies every field, including the list reference, so the list must
            // be replaced before any member is added or the original would be modified.
            ECArrayValue theValue = this.MemberwiseClone () as ECArrayValue;
            theValue.m_entriesArray = new List<IECPropertyValue> ();
            // The clone belongs to the new container while its members are cloned with the clone
            // as their container, keeping ownership consistent down the tree.
            theValue.m_container = container;
            foreach (IECPropertyValue existing in m_entriesArray)
                theValue.m_entriesArray.Add (existing.Clone (theValue));
            return theValue;
            }
        /// <summary>
        /// ArrayContainer
        /// </summary>
        protected List<IECPropertyValue> m_entriesArray;
        }
    }
