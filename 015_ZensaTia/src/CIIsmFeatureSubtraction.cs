/*
 * Adapts one ST feature subtraction object to the local IIsmFeatureSubtraction interface by
 * forwarding every member to a single wrapped object. Use and Priority are the exception to plain
 * forwarding: they are served by two helper objects built once in the constructor from that same
 * ST object, and reads return those cached helpers. Geometry, Member, Model and ShadowObject are
 * wrapped in new local wrappers on each read, with null passed through. Object arguments,
 * including an assigned geometry, are unwrapped with GetInterface before they reach ST.
 */
using System;
using System.Collections.Generic;
using ST = Bentley.Structural.Ism.Api_5_0;
using WellaNor;
using System.Runtime.InteropServices;

namespace ZensaTia
{
	//*******************************************************************************
	// CIIsmFeatureSubtraction
	//*******************************************************************************
	[ComVisible(false)]
	public class CIIsmFeatureSubtraction : ITypeCast, IIsmFeatureSubtraction
	{
		/// <summary>
		/// The wrapped ST object, which the two helpers below also receive. Every forwarded member
		/// reads it live.
		/// </summary>
		private ST.IIsmFeatureSubtraction mIIsmFeatureSubtraction;
		/// <summary>
		/// Both helpers are built eagerly from the constructor argument, so they stay bound to that
		/// ST object for the wrapper's lifetime. None of the three assignments checks for null.
		/// </summary>
		public CIIsmFeatureSubtraction(ST.IIsmFeatureSubtraction IIsmFeatureSubtraction) { mIIsmFeatureSubtraction = IIsmFeatureSubtraction; mUse = new CIIsmFeatureSubtraction_Use(IIsmFeatureSubtraction); mPriority = new CIIsmFeatureSubtraction_Priority(IIsmFeatureSubtraction); }
		private CIIsmFeatureSubtraction_Use mUse;
		/// <summary>
		/// Returns the same helper instance on every read, not a newly built value.
		/// </summary>
		public INullableIsmFeatureSubtractionUse Use
		{
			get
			{
				return mUse;
			}
		}
		IIsmSpace3D IIsmFeatureSubtraction.Geometry
		{
			set
			{
				// Assigning null throws NullReferenceException at GetInterface, so this setter
				// never sets the ST geometry to null.
				mIIsmFeatureSubtraction.Geometry = value.GetInterface();
			}
			get
			{
				// Null geometry stays null. Otherwise a new CIIsmSpace3D wraps the ST geometry on
				// each read, so two reads are distinct wrapper instances.
				if(mIIsmFeatureSubtraction.Geometry == null)
				{
					return null;
				}
				else
				{
					return new CIIsmSpace3D(mIIsmFeatureSubtraction.Geometry);
				}
			}
		}
		/// <summary>
		/// Member is read through the ST feature interface and wrapped as a CIIsmSpanningMember,
		/// with null passed through and a new wrapper built per read.
		/// </summary>
		IIsmSpanningMember IIsmFeature.Member
		{
			get
			{
				if(( ( ST.IIsmFeature ) mIIsmFeatureSubtraction).Member == null)
				{
					return null;
				}
				else
				{
					return new CIIsmSpanningMember(( ( ST.IIsmFeature ) mIIsmFeatureSubtraction).Member);
				}
			}
		}

		private CIIsmFeatureSubtraction_Priority mPriority;
		/// <summary>
		/// Exposed as INullableInt through the helper cached in the constructor, so every read
		/// returns the same instance.
		/// </summary>
		public INullableInt Priority
		{
			get
			{
				return mPriority;
			}
		}

		public  System.String Id
		{
			get
			{
				return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).Id;
			}
		}

		public  System.String ShortId
		{
			get
			{
				return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).ShortId;
			}
		}

		public  System.Boolean IsValid
		{
			get
			{
				return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).IsValid;
			}
		}
		IIsmModel IIsmObject.Model
		{
			get
			{
				if(( ( ST.IIsmObject ) mIIsmFeatureSubtraction).Model == null)
				{
					return null;
				}
				else
				{
					return new CIIsmModel(( ( ST.IIsmObject ) mIIsmFeatureSubtraction).Model);
				}
			}
		}
		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).IsmType;
			}
		}

		public  System.String Name
		{
			set
			{
				( ( ST.IIsmObject ) mIIsmFeatureSubtraction).Name = value;
			}
			get
			{
				return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).Name;
			}
		}

		public  System.Boolean IsSubObject
		{
			get
			{
				return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).IsSubObject;
			}
		}
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if(( ( ST.IIsmObject ) mIIsmFeatureSubtraction).ShadowObject == null)
				{
					return null;
				}
				else
				{
					return new CIIsmObject(( ( ST.IIsmObject ) mIIsmFeatureSubtraction).ShadowObject);
				}
			}
		}
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if(( ( ST.IIsmObject ) mIIsmFeatureSubtraction).AssignedToSubStructures != null)
				{
					return new CIList_IIsmSubStructure_ ( ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).AssignedToSubStructures);
				}
				else
				{
					 return null;
				}

			}
		}

		/// <summary>
		/// Hands back the wrapped object typed as the ST feature subtraction, for callers that pass
		/// it to ST directly.
		/// </summary>
		[ComVisible(false)]
		public ST.IIsmFeatureSubtraction GetInterface()
		{
			return ( ST.IIsmFeatureSubtraction ) mIIsmFeatureSubtraction;
		}

		/// <summary>
		/// Both tolerances reach ST unchanged. No cast is needed because CopyShadowId is called on
		/// the field's own declared type.
		/// </summary>
		bool IIsmFeatureSubtraction.CopyShadowId( System.Double proportionalTolerance,  System.Double absoluteTolerance)
		{
			return mIIsmFeatureSubtraction.CopyShadowId( proportionalTolerance, absoluteTolerance);
		}

		/// <summary>
		/// This only forwards the removal. The wrapper itself stays usable, and later reads reach
		/// whatever state ST leaves the removed object in.
		/// </summary>
		void IIsmObject.RemoveFromModel()
		{
		  	 ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).RemoveFromModel();
 		}

		System.String IIsmObject.ErrorReportingTag( bool longTag)
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).ErrorReportingTag( longTag);
		}

		bool IIsmObject.CopyShadowProperty( System.String propertyName)
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).CopyShadowProperty( propertyName);
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).CopyAllShadowProperties();
		}

		bool IIsmObject.SupportsCommand( System.String command)
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).SupportsCommand( command);
		}

		/// <summary>
		/// parameters must be non-null, since it is unwrapped before the call. The result is
		/// returned unwrapped.
		/// </summary>
		System.Object IIsmObject.Command( System.String command,  Object_Array parameters)
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).Command( command, parameters.GetInterface());
		}

		/// <summary>
		/// otherObject must be non-null, because its GetInterface is called before ST is reached.
		/// The comparison is between the underlying ST objects.
		/// </summary>
		bool IIsmObject.EquivalentTo( IIsmObject otherObject)
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).EquivalentTo(otherObject.GetInterface());
		}

		System.String IIsmObject.DifferencesFrom( IIsmObject otherObject)
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).DifferencesFrom(otherObject.GetInterface());
		}

		/// <summary>
		/// skipChecks is unwrapped and cast to IEnumerable&lt;string&gt;, and the error list ST
		/// returns is wrapped with no null test.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck( IEnumerable_string_ skipChecks)
		{
			return new CIList_IIsmStandardsError_ ( ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).StandardsCheck( ( IEnumerable<string> ) skipChecks.GetInterface()));
		}

		void IIsmObject.AssignToSubStructure( IIsmSubStructure subStructure)
		{
		  	 ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).AssignToSubStructure(subStructure.GetInterface());
 		}

		void IIsmObject.RemoveFromSubStructure( IIsmSubStructure subStructure)
		{
		  	 ( ( ST.IIsmObject ) mIIsmFeatureSubtraction).RemoveFromSubStructure(subStructure.GetInterface());
 		}

		System.Object IIsmPropertyHolder.GetProperty( System.String propertyName)
		{
			return ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).GetProperty( propertyName);
		}

		System.Object IIsmPropertyHolder.GetPropertyOrDefault( System.String propertyName,  System.Object defaultValue)
		{
			return ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).GetPropertyOrDefault( propertyName, defaultValue);
		}

		void IIsmPropertyHolder.SetProperty( System.String propertyName,  System.Object value)
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).SetProperty( propertyName, value);
 		}

		bool IIsmPropertyHolder.IsPropertySupported( System.String propertyName)
		{
			return ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).IsPropertySupported( propertyName);
		}

		bool IIsmPropertyHolder.IsPropertyDefined( System.String propertyName)
		{
			return ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).IsPropertyDefined( propertyName);
		}

		void IIsmPropertyHolder.ClearProperty( System.String propertyName)
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).ClearProperty( propertyName);
 		}

		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo( System.String propertyName)
		{
			// ST is called once and its result kept in a local. Null returns null, and any other
			// result is wrapped in a new CIIsmPropertyInfo.
			ST.IIsmPropertyInfo tempRet = ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).GetPropertyInfo( propertyName);
			if(tempRet == null)
			{
				return null;
			}
			else
			{
				return new CIIsmPropertyInfo( tempRet);
			}
		}

		IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			return new CIList_string_ ( ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).SupportedProperties());
		}

		IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CIList_string_ ( ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).DefinedProperties());
		}

		System.String IIsmPropertyHolder.GetUserValueString( System.String propertyName)
		{
			return ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).GetUserValueString( propertyName);
		}

		void IIsmPropertyHolder.SetUserValueString( System.String propertyName,  System.String userValue)
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).SetUserValueString( propertyName, userValue);
 		}

		System.String IIsmPropertyHolder.GetCustomProperty( System.String propertyName)
		{
			return ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).GetCustomProperty( propertyName);
		}

		void IIsmPropertyHolder.SetCustomProperty( System.String propertyName,  System.String value)
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).SetCustomProperty( propertyName, value);
 		}

		void IIsmPropertyHolder.ClearCustomProperty( System.String propertyName)
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).ClearCustomProperty( propertyName);
 		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).ClearAllCustomProperties();
 		}

		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CIList_string_ ( ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).DefinedCustomProperties());
		}

		/// <summary>
		/// propertiesToKeep is unwrapped with GetInterface, so a null list throws before ST is
		/// called.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept( IList_string_ propertiesToKeep)
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction).ClearCustomPropertiesExcept( propertiesToKeep.GetInterface());
 		}

		/// <summary>
		/// These explicit GetInterface versions return the same wrapped object cast to each ST
		/// interface. Each cast is checked at run time and throws InvalidCastException if the
		/// object lacks that interface.
		/// </summary>
		[ComVisible(false)]
		ST.IIsmFeature IIsmFeature.GetInterface()
		{
			return ( ST.IIsmFeature ) mIIsmFeatureSubtraction;
		}
		[ComVisible(false)]
		ST.IIsmSubObject IIsmSubObject.GetInterface()
		{
			return ( ST.IIsmSubObject ) mIIsmFeatureSubtraction;
		}
		[ComVisible(false)]
		ST.IIsmObject IIsmObject.GetInterface()
		{
			return ( ST.IIsmObject ) mIIsmFeatureSubtraction;
		}
		[ComVisible(false)]
		ST.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return ( ST.IIsmPropertyHolder ) mIIsmFeatureSubtraction;
		}

		/// <summary>
		/// Returns the raw ST object typed as Object, with no cast applied.
		/// </summary>
		[ComVisible(false)]
		public  Object GetOriginalObject()
		{
			return mIIsmFeatureSubtraction;
		}

	}; // CIIsmFeatureSubtraction
} // end of namespace
