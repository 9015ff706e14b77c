/*
 * Exposes an in-memory native EC instance to managed code as an EC instance whose property values
 * are read from a lazily loaded object array, indexed by each property's layout index. Reads go
 * through GetValue and are cast to the requested type. Array edits are expressed as transformation
 * objects. Any transformations held in the list are replayed in order onto the native instance by
 * SynchNativeInstance. The same file also holds a relationship enabler that wraps a native enabler
 * pointer and builds work instances, and an extended-type helper that converts native type names
 * and format options.
 */
using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using Bentley.Exceptions;
using Bentley.DgnPlatformNET;
using Bentley.ECObjects;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.UI;
using Bentley.GeometryNET;
using Bentley.DgnPlatformNET.DgnEC;

#pragma warning disable CS1591
// ReSharper disable MemberCanBePrivate.Global

namespace Bentley.DgnPlatformNET.DgnEC
	{
    /// <summary>
    /// Represents an IDgnECInstance that serves as an IECInstance and wraps an in-memory C++ ECInstance.
    /// </summary>
	internal partial class DgnNativeBackedECDInstance : DgnECDInstance, IECDValueContainer
		{
		/// <summary>
		/// Holds one boxed value per property, at the property's layout index. An array property
		/// holds an object[] at that slot.
		/// </summary>
		private object[]                    m_values;
		/// <summary>
		/// Stays null until the first AddTransformation call and keeps insertion order, which
		/// SynchNativeInstance relies on when replaying.
		/// </summary>
		private List<IDgnECDTransformation> m_transformations;
		/// <summary>
		/// When true, IsReadOnly reports true no matter what the base says, and its setter does
		/// nothing.
		/// </summary>
		private bool                        m_nativeIsReadOnly;
		private bool                        m_valuesLoaded;

        /*-----------------------------------------------------------------------------------**//**
        * Re-initializes this object to use the C++ instance specified.
        +---------------+---------------+---------------+---------------+---------------+------*/
        private unsafe void ReloadValues (DgnPlatform.DgnECInstance* nativeInstance)
			{
			// Every property's read-only bit and the loaded flag are cleared before loading, so
			// flags from the previous native instance do not carry into the new one.
			PerPropertyFlags.SetBitForAllProperties (PropertyFlagIndex.IsReadOnly, false);
			m_valuesLoaded = false;

			LoadValues (nativeInstance);
			}

        /*-----------------------------------------------------------------------------------**//**
        * Adds a C++ transformation to the list of transformations
        +---------------+---------------+---------------+---------------+---------------+------*/
        private void AddTransformation (IDgnECDTransformation trans)
			{
            // The list is created lazily. IsModified and SynchNativeInstance therefore have to
            // treat a null list the same as an empty one.
            if (null == m_transformations)
                m_transformations = new List<IDgnECDTransformation>();

            m_transformations.Add (trans);
			}

        /// <summary>
        /// An arrayIndex of -1 selects the whole stored value. Any other index selects an element,
        /// but only if the stored value is an object[]. For example, m_values[3] = {a, b} with
        /// arrayIndex 1 returns b. A non-array slot is returned whole whatever the index is.
        /// </summary>
        object GetValue (ECDValue ecdValue, int arrayIndex)
			{
			if (EnsureValuesLoaded())
				{
				var propertyIndex = ecdValue.Layout.PropertyIndex;
				// When values cannot be loaded, m_values is null, or the index is past the end,
				// control falls through to the ArgumentError below instead of returning null.
				if (null != m_values && propertyIndex < m_values.Length)
					{
					var result = m_values[propertyIndex];
					if (-1 != arrayIndex)
						{
						if (result is object[] arrayValue)
							{
							// An arrayIndex outside the array throws IndexOutOfRangeException
							// here; it is not turned into the ArgumentError.
							return arrayValue[arrayIndex];
							}
						}

					return result;
					}
				}

            throw new ECObjectsException.ArgumentError ("FailedToGetValueForProperty", ecdValue.Property.Name);
			}

        object GetValue (ECDValue ecdValue)
			{
			// Uses the index carried by the value itself, so an ECDValue that points at an array
			// element reads that element.
			return GetValue (ecdValue, ecdValue.ArrayIndex);
			}

        internal DgnNativeBackedECDInstance RootInstance
			{
			get
				{
				// Struct-array entries are walked up their parent chain, one level per call, until
				// the topmost instance with no parent is reached.
				return IsStructArrayInstance ? Locator.ParentInstance.RootInstance : this;
				}
			}

        /*-----------------------------------------------------------------------------------**//**
        * Indicates whether there is a transformation to be made on this object.
        +---------------+---------------+---------------+---------------+---------------+------*/
        internal bool IsModified
			{
			[return: MarshalAs (UnmanagedType.U1)]
			get
				{
				// Reads the field once into a local so the null check and the Count check both
				// look at the same list.
				var transformations = this.m_transformations;
				return null != transformations && 0 < transformations.Count;
				}
			}

        internal bool IsStructArrayInstance
			{
			[return: MarshalAs (UnmanagedType.U1)]
			get
				{
				// An instance counts as a struct-array entry exactly when its locator has a parent
				// instance.
				return null != Locator.ParentInstance;
				}
			}

        /*-----------------------------------------------------------------------------------**//**
        * Handles the pass of updated values from custom C# objects to the C++ ECInstance.
        +---------------+---------------+---------------+---------------+---------------+------*/
        internal override unsafe void SynchNativeInstance (DgnPlatform.DgnECInstance* nativeInstance)
			{
			if (!IsModified)
				return;

			// If there are transformations, apply them now
			foreach (var transformation in m_transformations)
				{
				// Applies the transformations in list order and stops at the first one that does
				// not return Success, so later ones never reach the native instance. The list is
				// not cleared here.
				if (ECOStatus.Success != transformation.Apply (nativeInstance))
					break;
                }
			}

        public override bool IsReadOnly
			{
			get
				{
				// A native read-only instance stays read-only even if the base flag is false.
				return m_nativeIsReadOnly || base.IsReadOnly;
				}
			[param: MarshalAs (UnmanagedType.U1)]
			set
				{
				// Once the native side is read-only, assignments are silently ignored rather than
				// rejected.
				if (!m_nativeIsReadOnly)
					base.IsReadOnly = value;
				}
			}

        public virtual int GetIntegerValue (ECDValue propertyValue)
			{
			// The typed getters unbox or cast the stored object directly. A stored value of
			// another type throws InvalidCastException. A null stored for a value type such as int
			// throws NullReferenceException, whereas string and byte[] simply return null.
			return (int) GetValue (propertyValue);
			}

        public virtual double GetDoubleValue (ECDValue propertyValue)
			{
			return (double) GetValue (propertyValue);
			}

        public virtual long GetLongValue (ECDValue propertyValue)
			{
			return (long) GetValue (propertyValue);
			}

        public virtual string GetStringValue (ECDValue propertyValue)
			{
			return (string) GetValue (propertyValue);
			}

        [return: MarshalAs (UnmanagedType.U1)]
		public virtual bool GetBooleanValue (ECDValue propertyValue)
			{
			return (bool) GetValue (propertyValue);
			}

        public virtual Bentley.GeometryNET.DPoint2d GetPoint2DValue (ECDValue propertyValue)
			{
			return (Bentley.GeometryNET.DPoint2d) GetValue (propertyValue);
			}

        public virtual Bentley.GeometryNET.DPoint3d GetPoint3DValue (ECDValue propertyValue)
			{
			return (Bentley.GeometryNET.DPoint3d) GetValue (propertyValue);
			}

        public virtual DateTime GetDateTimeValue (ECDValue propertyValue)
			{
			return (DateTime) GetValue (propertyValue);
			}

        public virtual byte[] GetBinaryValue (ECDValue propertyValue)
			{
			return (byte[]) GetValue (propertyValue);
			}

        public virtual int GetArraySize (ECDValue propertyValue)
			{
			object[] values;
			// A non-array property, or an array slot that does not hold an object[], both report
			// size 0.
			if (propertyValue.IsArray)
				values = GetValue (propertyValue) as object[];
			else
				values = null;


			return null != values ? values.Length : 0;
			}

        /// <summary>
        /// Every typed setter funnels into SetPrimitiveValue and differs from the others only in
        /// the boxed argument type.
        /// </summary>
        public virtual ECOStatus SetIntegerValue (ECDValue propertyValue, int value)
			{
			return SetPrimitiveValue (propertyValue, value);
			}

        public virtual ECOStatus SetDoubleValue (ECDValue propertyValue, double value)
			{
			return SetPrimitiveValue (propertyValue, value);
			}

        public virtual ECOStatus SetLongValue (ECDValue propertyValue, long value)
			{
			return SetPrimitiveValue (propertyValue, value);
			}

        public virtual ECOStatus SetStringValue (ECDValue propertyValue, string value)
			{
			return SetPrimitiveValue (propertyValue, value);
			}

        public virtual ECOStatus SetBooleanValue (ECDValue propertyValue, [MarshalAs (UnmanagedType.U1)]bool value)
			{
			return SetPrimitiveValue (propertyValue, value);
			}

        public virtual ECOStatus SetPoint2DValue (ECDValue propertyValue, Bentley.GeometryNET.DPoint2d value)
			{
			return SetPrimitiveValue (propertyValue, value);
			}

        public virtual ECOStatus SetPoint3DValue (ECDValue propertyValue, Bentley.GeometryNET.DPoint3d value)
			{
			return SetPrimitiveValue (propertyValue, value);
			}

        public virtual ECOStatus SetDateTimeValue (ECDValue propertyValue, DateTime value)
			{
			return SetPrimitiveValue (propertyValue, value);
			}

        public virtual ECOStatus SetBinaryValue (ECDValue propertyValue, byte[] value)
			{
			return SetPrimitiveValue (propertyValue, value);
			}

        public virtual ECDValue GetPrimitiveArrayEntry (ECDArrayValue arrayProp, int index, [MarshalAs (UnmanagedType.U1)]bool createPropertyIfNotFound)
			{
			var arraySize = GetArraySize (arrayProp);
			// Entries that already exist are wrapped directly, with no transformation applied.
			if (arraySize > index)
				return ECDValue.CreatePropertyValue (this, arrayProp.Layout, index, arrayProp, null);

			// Adds just enough elements to make index valid. For example, size 2 and index 4 add 4
			// - 2 + 1 = 3 elements, giving size 5. The retry passes false, so the method recurses
			// at most once.
			if (createPropertyIfNotFound && ECOStatus.Success == this.TryApplyTransform (new AddArrayElementsTransformation (arrayProp.AccessString, (uint) (index - arraySize + 1))))
				return GetPrimitiveArrayEntry (arrayProp, index, false);

			return null;
			}

        public virtual ECDStructArrayEntryValue GetStructArrayEntry (ECDStructArrayValue arrayProp, int index,
						                                                [MarshalAs (UnmanagedType.U1)]bool createPropertyIfNotFound,
						                                                IECClass entryType)
			{
			var arraySize = GetArraySize (arrayProp);
			if (arraySize > index)
				return ECDValue.CreatePropertyValue (this, arrayProp.Layout, index, arrayProp, entryType) as ECDStructArrayEntryValue;

			// Grows the array in the same way as GetPrimitiveArrayEntry; entryType is passed
			// through unchanged on the retry.
			if (createPropertyIfNotFound && ECOStatus.Success == this.TryApplyTransform (new AddArrayElementsTransformation (arrayProp.AccessString, (uint) (index - arraySize + 1))))
				return GetStructArrayEntry (arrayProp, index, false, entryType);

			return null;
			}

        public virtual ECDInstance GetStructArrayValue (ECDStructArrayValue arrayProp, int index)
			{
			// Passes the index explicitly, so the struct element is fetched regardless of the
			// arrayProp's own ArrayIndex.
			return (ECDInstance) GetValue (arrayProp, index);
			}

        public virtual ECOStatus ClearArray (ECDValue arrayProp)
			{
			// Clear, remove and insert all identify the array by access string. The int index is
			// cast to uint for the transformation.
			return this.TryApplyTransform (new ClearArrayTransformation (arrayProp.AccessString));
			}

        public virtual ECOStatus RemoveArrayElement (ECDValue arrayProp, int index)
			{
			return this.TryApplyTransform (new RemoveArrayElementTransformation (arrayProp.AccessString, (uint) index));
			}

        public virtual ECOStatus InsertArrayElement (ECDValue arrayProp, int index)
			{
			return this.TryApplyTransform (new InsertArrayElementTransformation (arrayProp.AccessString, (uint) index));
			}

        [return: MarshalAs (UnmanagedType.U1)]
		public virtual bool IsNullProperty (ECDValue propertyValue)
			{
			// Goes through GetValue, so values that cannot be loaded throw ArgumentError instead
			// of reporting null.
			return (null == GetValue (propertyValue));
			}

        [return: MarshalAs (UnmanagedType.U1)]
		public virtual bool IsPropertyReadOnly (ECDValue propertyValue)
			{
			// If values cannot be loaded, every property is reported as read-only.
			return EnsureValuesLoaded() ? PerPropertyFlags.IsPerPropertyBitSet (PropertyFlagIndex.IsReadOnly, propertyValue.Layout.PropertyIndex) : true;
			}

        protected override IECDValueContainer ECDValueContainer
			{
			get
				{
                // The base class routes its ECDValue reads and writes back to this object's
                // IECDValueContainer members.
                return this;
				}
			}

        /*-----------------------------------------------------------------------------------**//**
        * Copies the values of this instance into a new standalone instance.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public override object Clone ()
			{
			var copy = new StandaloneECDInstance (ClassDefinition);
			// The Manager property is read and its result discarded, so its getter runs before the
			// static copy.
			_ = DgnECManager.Manager;
			// The copy is a standalone instance of the same class. Later edits to the copy do not
			// touch this native-backed instance.
			DgnECManager.CopyInstanceData (copy, this);
			return copy;
			}
		}
	}

namespace Bentley.DgnPlatformNET.DgnEC
    {
    /// <summary>
    /// Enables access to the IDgnECInstance embedded in an IDgnECRelationshipInstance.
    /// </summary>
    public partial class DgnECRelationshipEnabler
        {
        internal unsafe DgnECRelationshipEnabler (DgnPlatform.DgnECRelationshipEnabler* nativeEnabler, IECClass ecClass)
			{
			m_nativeEnabler = nativeEnabler;
			m_ecClass = ecClass;
			// Stays null when the given class is not a relationship class, and
			// CreateRelationshipOnElement builds its instance from this field.
			m_relationshipClass = ecClass as IECRelationshipClass;
			}

		unsafe DgnPlatform.DgnECRelationshipEnabler* m_nativeEnabler;
		IECClass                         m_ecClass;
		IECRelationshipClass             m_relationshipClass;
		ECDInstance                      m_sharedWipInstance;

        /*-----------------------------------------------------------------------------------**//**
        * Creates an Relationship and associates it with the Element using {InstanceA as the Source
        *       and InstanceB as the Target
        +---------------+---------------+---------------+---------------+---------------+------*/
        public IECRelationshipInstance CreateRelationshipOnElement (IDgnECInstance instanceA, IDgnECInstance instanceB)
            {
            // Builds the relationship instance from the enabler's relationship class, attaches it
            // to instanceA and instanceB through the overload, and returns it to the caller.
            var relationshipInstance = DgnECDRelationshipInstance.Create (m_relationshipClass);
            CreateRelationshipOnElement (relationshipInstance, instanceA, instanceB);
            return relationshipInstance;
            }

        /*-----------------------------------------------------------------------------------**//**
        * Creates an ECRelationship instance using the current enabler source and target class. And 
        * and then associates it with the element using the given relationship instance as source
        * and target instance.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public void CreateRelationshipOnElement (IECRelationshipInstance relationshipInstance, DgnModel dgnModel)
			{
			// Delegates with false as the third argument, so this overload and the single-argument
			// one differ only in the model passed.
			CreateRelationshipOnElement (relationshipInstance, dgnModel, false);
			}

        /*-----------------------------------------------------------------------------------**//**
        * Creates an ECRelationship instance using the current enabler source and target
        * class. And then associates it with the element using the given relationship instance as
        * source and target instance.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public void CreateRelationshipOnElement (IECRelationshipInstance relationshipInstance)
			{
			// Passes a null model to the same overload that the model-taking version uses.
			CreateRelationshipOnElement (relationshipInstance, null, false);
			}

        // Internal use only
        internal unsafe DgnPlatform.DgnECRelationshipEnabler* NativeEnabler
			{
			get { return m_nativeEnabler; }
			}

        public ECDInstance SharedWipInstance
			{
			get { return m_sharedWipInstance; }
            }

        /// <summary>
        ///  Get WIP instance
        /// </summary>
        public ECDInstance WipInstance
			{
            // Each read constructs a fresh standalone instance, so values set on one result are
            // not visible through the next read.
            get { return new StandaloneECDInstance (m_ecClass); }
            }

        /// <summary>
        /// Get EC instance on in memory instance.
        /// </summary>
        public IMemoryBasedECDInstance GetWipECDInstance (IECInstance iecWip)
            {
            IMemoryBasedECDInstance wipEcInstance = iecWip as IMemoryBasedECDInstance;
            // An instance that is already memory-based is returned as the same object, without a
            // copy.
            if (null == wipEcInstance)
				{
                // The copy target uses the enabler's class, not the class of iecWip.
                wipEcInstance = new StandaloneECDInstance (m_ecClass);
                DgnECManager.CopyInstanceData (wipEcInstance, iecWip);
				}

            return wipEcInstance;
			}
		}
	}

namespace Bentley.DgnPlatformNET.DgnEC
	{
    /// <summary>
    /// Represents the DgnPlatform-integrated implementation of the IExtendedTypeHelper interface. This class
    /// allows delivery of descriptions of DgnPlatform-defined extended types as part of the ECObjects behaviors.
    /// </summary>
    public partial class DgnExtendedTypeHelper : IExtendedTypeHelper
        {
        /*-----------------------------------------------------------------------------------**//**
        * Gets the name of the standard DgnPlatform-defined extended type having the specified ID.
        +---------------+---------------+---------------+---------------+---------------+------*/
        public unsafe virtual string GetStandardExtendedTypeName (int id)
			{
			// Ids that are not valid standard types yield null instead of throwing.
			if (false == DgnECExtendedType.IsValidStandardType (id))
				return default (string);

			// Casts the int id to the StandardType enum and builds a new managed string from the
			// native name.
			return new string (DgnECExtendedType.GetStandardTypeName ((DgnECExtendedType.StandardType) id));
			}

        /*-----------------------------------------------------------------------------------**//**
        * Gets a ProppertyValueFormatOptionsSupplier for the specified ECProperty.
        +---------------+---------------+---------------+---------------+---------------+------*/
		public unsafe virtual IPropertyValueFormatOptionsSupplier GetPropertyValueFormatOptionsSupplier (IECProperty prop, [MarshalAs (UnmanagedType.U1)]bool forArrayMember)
			{
			// Each call wraps a new supplier around the native format options for the property, or
			// for its array members when forArrayMember is true.
			return new PropertyValueFormatOptionsSupplier (DgnECManager.GetNativeValueFormatOptionsP (prop, forArrayMember));
			}

		/// <summary>
		/// Registers this instance with the ECObjects system.
		/// </summary>
		public static void Register()
			{
			// Calling Register again replaces the previously registered helper with a new one.
			Registered = new DgnExtendedTypeHelper();
            }
		}
	}
