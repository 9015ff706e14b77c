using System;

using Bentley.ECObjects.Instance;

namespace Bentley.ECObjects.Schema
    {
	/// <summary>
	/// base type for all primitive types
	/// </summary>
	[Serializable]
	public abstract class ECPrimitiveType : ECType, IECPrimitiveType
		{
		#region AbstractProperties

		/// <summary>
		/// Returns the type that holds the native value of this primitive type
		/// </summary>
		public abstract Type NativeCLRType { get; }

		#endregion

		#region ECPrimitiveType

		/// <summary>
		/// constructor
		/// </summary>
		/// <param name="typeName">the type name</param>
		public ECPrimitiveType (String typeName) : base (typeName)
			{
			}

		/// <summary>
		/// Overidden from ECType
		/// </summary>
		/// <param name="overrideType">the type to check if this type can override</param>
		/// <returns>true if this type can override check type</returns>
		public override bool CanOverride (IECType overrideType)
			{
			// Primitives may override a primitive or an array of primitives, compared by their
			// element type.
			IECPrimitiveType overridePrimitiveType = null;

			IECArrayType at;
			if (null != (at = overrideType as IECArrayType))
				{
				overridePrimitiveType = at.ElementType as IECPrimitiveType;
				}
			else
				{
				overridePrimitiveType = overrideType as IECPrimitiveType;
				}

			// Types match only by CLR type, so int and long never override one another.
			if (null == overridePrimitiveType ||
				!NativeCLRType.Equals (overridePrimitiveType.NativeCLRType))
				{
				return false;
				}

			return true;
			}
		#endregion // ECPrimitiveType
		}

	/// <summary>
	/// Represents Integer as a type in ECSchema definitions
	/// </summary>
	[Serializable]
	internal class ECIntegerType : ECPrimitiveType
		{
		/// <summary>
		/// Lazily created without locking; concurrent first access can create two instances, and
		/// CreateValue compares types by reference.
		/// </summary>
		internal static ECIntegerType s_onlyInstance;

		/// <summary>
		/// OnlyInstance property getter
		/// </summary>
		internal static ECIntegerType OnlyInstance
			{
			get
				{
				if (null == s_onlyInstance)
					{
					s_onlyInstance = new ECIntegerType ();
					}

				return s_onlyInstance;
				}
			}

		/// <summary>
		/// Constructor- constructs ECIntegerType- basically a wrapper of
		/// System.Int32
		/// </summary>
		private ECIntegerType ()
			: base ("int")
			{
			}

		/// <summary>
		/// Returns a new IECPropertyValue instance of this ECIntegerType
		/// </summary>
		/// <param name="property">The IECProperty assigned to the new
		/// IECPropertyValue instance</param>
		/// <param name="container">The ECValueContainer within which to create
		/// the IECPropertyValue instance</param>
		/// <returns>Whether a new IECPropertyValue instance of Null or of its type </returns>
		public override Instance.IECPropertyValue
			CreateValue (IECProperty property, Instance.IECValueContainer container)
			{
			if (null == property)
				{
				throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "property");
				}
			// Reference comparison against this instance; a property typed with a different
			// ECIntegerType object is rejected.
			if (this != property.Type)
				{
				throw new ECObjectsException.ArgumentError
					("ArgumentWrongTypeExceptionMessage", "property.Type", "ECIntegerType");
				}

			// -1 marks a value that is not an array element.
			return new Instance.ECIntegerValue (property, container, -1);
			}

		/// <summary>
		/// Creates an IECPropertyValue instance that serves as an element in an owning array
		/// </summary>
		/// <param name="owningArray">The IECArrayValue instance within which to create the IECPropertyValue one</param>
		/// <param name="arrayIndex">Index of the element in the IECArrayValue</param>
		/// <returns>This element's value</returns>
		public override IECPropertyValue
			CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
			{
			if (null == owningArray)
				{
				throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owningArray");
				}
			// The cast throws if owningArray.Type is not an array type.
			if (this != ((IECArrayType)owningArray.Type).ElementType)
				{
				throw new ECObjectsException.ArgumentError
					("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECIntegerType");
				}

			// Array elements share the owning array's property and record their index.
			return new Instance.ECIntegerValue (owningArray.Property, owningArray, arrayIndex);
			}

		/// <summary>
		/// returns System.Int32
		/// </summary>
		public override Type NativeCLRType
			{
			get { return typeof (System.Int32); }
			}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns>The cloned object</returns>
		public override object Clone ()
			{
			// Returning the same instance keeps the single-instance identity that the type checks
			// rely on.
			return this;
			}
		}

	/// <summary>
	/// Represents a Long as a type in ECSchema definitions
	/// </summary>
	[Serializable]
	internal class ECLongType : ECPrimitiveType
		{
		/// <summary>
		/// Lazily created without locking, like ECIntegerType; identity matters for the type checks
		/// below.
		/// </summary>
		internal static ECLongType s_onlyInstance;

		/// <summary>
		/// OnlyInstance property getter
		/// </summary>
		internal static ECLongType OnlyInstance
			{
			get
				{
				if (null == s_onlyInstance)
					{
					s_onlyInstance = new ECLongType ();
					}

				return s_onlyInstance;
				}
			}

		/// <summary>
		/// Constructor- constructs ECLongType- basically a wrapper of
		/// System.Int64
		/// </summary>
		private ECLongType ()
			: base ("long")
			{
			}

		/// <summary>
		/// Returns a new IECPropertyValue instance of this ECLongType
		/// </summary>
		/// <param name="property">The IECProperty assigned to the new
		/// IECPropertyValue instance</param>
		/// <param name="container">The ECValueContainer within which to create
		/// the IECPropertyValue instance</param>
		/// <returns>Whether a new IECPropertyValue instance of Null or of its type for the specified value(s)</returns>
		public override Instance.IECPropertyValue
			CreateValue (IECProperty property, Instance.IECValueContainer container)
			{
			if (null == property)
				{
				throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "property");
				}
			// Reference comparison; only the shared instance passes.
			if (this != property.Type)
				{
				throw new ECObjectsException.ArgumentError
					("ArgumentWrongTypeExceptionMessage", "property.Type", "ECLongType");
				}

			// -1 marks a non-array value.
			return new Instance.ECLongValue (property, container, -1);
			}

		/// <summary>
		/// Creates an IECPropertyValue instance that serves as an element in an owning array
		/// </summary>
		/// <param name="owningArray">The IECArrayValue instance within which to create the IECPropertyValue one</param>
		/// <param name="arrayIndex">Index of the element in the IECArrayValue</param>
		/// <returns>This element's value</returns>
		public override IECPropertyValue
			CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
			{
			if (null == owningArray)
				{
				throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owningArray");
				}
			// The cast throws if owningArray.Type is not an array type.
			if (this != ((IECArrayType)owningArray.Type).ElementType)
				{
				throw new ECObjectsException.ArgumentError
					("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECLongType");
				}

			return new Instance.ECLongValue (owningArray.Property, owningArray, arrayIndex);
			}

		/// <summary>
		/// returns System.Int64
		/// </summary>
		public override Type NativeCLRType
			{
			get { return typeof (System.Int64); }
			}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns>The cloned object</returns>
		public override object Clone ()
			{
			// Clone returns this so the type identity is preserved.
			return this;
			}
		}

	/// <summary>
	/// Represents a boolean as a type in ECSchema definitions
	/// </summary>
	[Serializable]
	internal class ECBooleanType : ECPrimitiveType
		{
		/// <summary>
		/// Lazily created without locking; reference identity is used by the type checks.
		/// </summary>
		internal static ECBooleanType s_onlyInstance;

		/// <summary>
		/// OnlyInstance property getter
		/// </summary>
		internal static ECBooleanType OnlyInstance
			{
			get
				{
				if (null == s_onlyInstance)
					{
					s_onlyInstance = new ECBooleanType ();
					}

				return s_onlyInstance;
				}
			}

		/// <summary>
		/// Constructor- constructs ECBooleanType- basically a wrapper of
		/// System.Boolean
		/// </summary>
		private ECBooleanType ()
			: base ("boolean")
			{
			}

		/// <summary>
		/// Returns a new IECPropertyValue instance of this ECBooleanType
		/// </summary>
		/// <param name="property">The IECProperty assigned to the new
		/// IECPropertyValue instance</param>
		/// <param name="container">The ECValueContainer within which to create
		/// the IECPropertyValue instance</param>
		/// <returns>Whether a new IECPropertyValue instance of Null or of its type </returns>
		public override Instance.IECPropertyValue
			CreateValue (IECProperty property, Instance.IECValueContainer container)
			{
			if (null == property)
				{
				throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "property");
				}
			// Reference comparison; only the shared instance passes.
			if (this != property.Type)
				{
				throw new ECObjectsException.ArgumentError
					("ArgumentWrongTypeExceptionMessage", "property.Type", "ECBooleanType");
				}

			// -1 marks a non-array value.
			return new Instance.ECBooleanValue (property, container, -1);
			}

		/// <summary>
		/// Creates an IECPropertyValue instance that serves as an element in an owning array
		/// </summary>
		/// <param name="owningArray">The IECArrayValue instance within which to create the IECPropertyValue one</param>
		/// <param name="arrayIndex">Index of the element in the IECArrayValue</param>
		/// <returns>This element's value</returns>
		public override IECPropertyValue
			CreateArrayMember (IECArrayValue owningArray, int arrayIndex)
			{
			if (null == owningArray)
				{
				throw new ECObjectsException.ArgumentError ("CantBeNullExceptionMessage", "owningArray");
				}
			// The cast throws if owningArray.Type is not an array type.
			if (this != ((IECArrayType)owningArray.Type).ElementType)
				{
				throw new ECObjectsException.ArgumentError
					("ArgumentWrongTypeExceptionMessage", "owningArray.ElementType", "ECBooleanType");
				}

			return new Instance.ECBooleanValue (owningArray.Property, owningArray, arrayIndex);
			}

		/// <summary>
		/// returns System.Boolean
		/// </summary>
		public override Type NativeCLRType
			{
			get { return typeof (System.Boolean); }
			}

		/// <summary>
		/// Clone
		/// </summary>
		/// <returns>The cloned object</returns>
		public override object Clone ()
			{
			// Clone returns this so the type identity is preserved.
			return this;
			}
		}
    }
