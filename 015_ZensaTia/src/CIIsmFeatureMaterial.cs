/*
 * Adapts one ST feature material object to the local IIsmFeatureMaterial interface by holding it
 * in a single field and forwarding every member to it. Each member casts that field to the ST
 * interface it names (IIsmMaterial, IIsmObject or IIsmPropertyHolder) and calls through, so the
 * wrapper keeps no state of its own beyond the reference. Object-valued results come back wrapped
 * in the matching local C-prefixed wrapper, with null passed through where the code tests for it.
 * Object arguments going in are unwrapped with GetInterface before they reach ST.
 */
using System;
using System.Collections.Generic;
using ST = Bentley.Structural.Ism.Api_5_0;
using WellaNor;
using System.Runtime.InteropServices;

namespace ZensaTia
{
	//*******************************************************************************
	// CIIsmFeatureMaterial
	//*******************************************************************************
	[ComVisible(false)]
	public class CIIsmFeatureMaterial : ITypeCast, IIsmFeatureMaterial
	{
		/// <summary>
		/// The only state; nothing is cached, so every read goes to this object and sees its
		/// current values.
		/// </summary>
		private ST.IIsmFeatureMaterial mIIsmFeatureMaterial;
		/// <summary>
		/// The argument is stored without a null check, so a null here surfaces only later, as a
		/// NullReferenceException on the first member access.
		/// </summary>
		public CIIsmFeatureMaterial(ST.IIsmFeatureMaterial IIsmFeatureMaterial) { mIIsmFeatureMaterial = IIsmFeatureMaterial; }

		/// <summary>
		/// As an explicit implementation, this is reachable only through an IIsmFeatureMaterial
		/// reference. ST's UsedByFeatures is read twice, once for the test and once to wrap it. A
		/// null list stays null, and any other list gets a new wrapper on each read, so two reads
		/// give distinct wrapper instances.
		/// </summary>
		IList_IIsmFeatureAddition_ IIsmFeatureMaterial.UsedByFeatures
		{
			get
			{
				if(mIIsmFeatureMaterial.UsedByFeatures != null)
				{
					return new CIList_IIsmFeatureAddition_ ( mIIsmFeatureMaterial.UsedByFeatures);
				}
				else
				{
					 return null;
				}

			}
		}


		/// <summary>
		/// Public members like this one can be called on the class itself. Each cast is checked at
		/// run time and throws InvalidCastException if the wrapped object does not implement the
		/// named ST interface.
		/// </summary>
		public bool IsCurveMemberMaterial
		{
			get
			{
				return ( ( ST.IIsmMaterial ) mIIsmFeatureMaterial).IsCurveMemberMaterial;
			}
		}

		public bool IsSurfaceMemberMaterial
		{
			get
			{
				return ( ( ST.IIsmMaterial ) mIIsmFeatureMaterial).IsSurfaceMemberMaterial;
			}
		}

		public bool IsFeatureMaterial
		{
			get
			{
				return ( ( ST.IIsmMaterial ) mIIsmFeatureMaterial).IsFeatureMaterial;
			}
		}

		public  System.String Id
		{
			get
			{
				return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).Id;
			}
		}

		public  System.String ShortId
		{
			get
			{
				return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).ShortId;
			}
		}

		public  System.Boolean IsValid
		{
			get
			{
				return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).IsValid;
			}
		}
		/// <summary>
		/// Same null-preserving pattern: a null ST model gives null, and any other model gives a
		/// fresh CIIsmModel per call, so reference comparison of two results is always false.
		/// </summary>
		IIsmModel IIsmObject.Model
		{
			get
			{
				if(( ( ST.IIsmObject ) mIIsmFeatureMaterial).Model == null)
				{
					return null;
				}
				else
				{
					return new CIIsmModel(( ( ST.IIsmObject ) mIIsmFeatureMaterial).Model);
				}
			}
		}
		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).IsmType;
			}
		}

		/// <summary>
		/// The setter passes the value through unchanged, so any rule on names is enforced, if at
		/// all, by the ST object.
		/// </summary>
		public  System.String Name
		{
			set
			{
				( ( ST.IIsmObject ) mIIsmFeatureMaterial).Name = value;
			}
			get
			{
				return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).Name;
			}
		}

		public  System.Boolean IsSubObject
		{
			get
			{
				return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).IsSubObject;
			}
		}
		/// <summary>
		/// The shadow object is wrapped as a CIIsmObject whatever its IsmType, and a new wrapper is
		/// built per read.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if(( ( ST.IIsmObject ) mIIsmFeatureMaterial).ShadowObject == null)
				{
					return null;
				}
				else
				{
					return new CIIsmObject(( ( ST.IIsmObject ) mIIsmFeatureMaterial).ShadowObject);
				}
			}
		}
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if(( ( ST.IIsmObject ) mIIsmFeatureMaterial).AssignedToSubStructures != null)
				{
					return new CIList_IIsmSubStructure_ ( ( ( ST.IIsmObject ) mIIsmFeatureMaterial).AssignedToSubStructures);
				}
				else
				{
					 return null;
				}

			}
		}

		/// <summary>
		/// Hands back the wrapped object typed as the ST feature material, for callers that must
		/// pass it to ST calls directly.
		/// </summary>
		[ComVisible(false)]
		public ST.IIsmFeatureMaterial GetInterface()
		{
			return ( ST.IIsmFeatureMaterial ) mIIsmFeatureMaterial;
		}

		bool IIsmMaterial.CopyShadowIdByName()
		{
			return ( ( ST.IIsmMaterial ) mIIsmFeatureMaterial).CopyShadowIdByName();
		}

		void IIsmObject.RemoveFromModel()
		{
		  	 ( ( ST.IIsmObject ) mIIsmFeatureMaterial).RemoveFromModel();
 		}

		System.String IIsmObject.ErrorReportingTag( bool longTag)
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).ErrorReportingTag( longTag);
		}

		bool IIsmObject.CopyShadowProperty( System.String propertyName)
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).CopyShadowProperty( propertyName);
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).CopyAllShadowProperties();
		}

		bool IIsmObject.SupportsCommand( System.String command)
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).SupportsCommand( command);
		}

		/// <summary>
		/// parameters is unwrapped to its ST array before the call, so passing null throws
		/// NullReferenceException before ST sees the command. The returned object is passed back as
		/// is, not wrapped.
		/// </summary>
		System.Object IIsmObject.Command( System.String command,  Object_Array parameters)
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).Command( command, parameters.GetInterface());
		}

		/// <summary>
		/// The comparison runs between the two underlying ST objects, so different wrappers around
		/// the same ST object compare as that ST object does with itself.
		/// </summary>
		bool IIsmObject.EquivalentTo( IIsmObject otherObject)
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).EquivalentTo(otherObject.GetInterface());
		}

		System.String IIsmObject.DifferencesFrom( IIsmObject otherObject)
		{
			return ( ( ST.IIsmObject ) mIIsmFeatureMaterial).DifferencesFrom(otherObject.GetInterface());
		}

		IList_IIsmStandardsError_ IIsmObject.StandardsCheck( IEnumerable_string_ skipChecks)
		{
			// skipChecks is unwrapped and cast to IEnumerable<string>, and the resulting error
			// list is wrapped directly, with no null test.
			return new CIList_IIsmStandardsError_ ( ( ( ST.IIsmObject ) mIIsmFeatureMaterial).StandardsCheck( ( IEnumerable<string> ) skipChecks.GetInterface()));
		}

		void IIsmObject.AssignToSubStructure( IIsmSubStructure subStructure)
		{
		  	 ( ( ST.IIsmObject ) mIIsmFeatureMaterial).AssignToSubStructure(subStructure.GetInterface());
 		}

		void IIsmObject.RemoveFromSubStructure( IIsmSubStructure subStructure)
		{
		  	 ( ( ST.IIsmObject ) mIIsmFeatureMaterial).RemoveFromSubStructure(subStructure.GetInterface());
 		}

		System.Object IIsmPropertyHolder.GetProperty( System.String propertyName)
		{
			return ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).GetProperty( propertyName);
		}

		System.Object IIsmPropertyHolder.GetPropertyOrDefault( System.String propertyName,  System.Object defaultValue)
		{
			return ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).GetPropertyOrDefault( propertyName, defaultValue);
		}

		void IIsmPropertyHolder.SetProperty( System.String propertyName,  System.Object value)
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).SetProperty( propertyName, value);
 		}

		bool IIsmPropertyHolder.IsPropertySupported( System.String propertyName)
		{
			return ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).IsPropertySupported( propertyName);
		}

		bool IIsmPropertyHolder.IsPropertyDefined( System.String propertyName)
		{
			return ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).IsPropertyDefined( propertyName);
		}

		void IIsmPropertyHolder.ClearProperty( System.String propertyName)
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).ClearProperty( propertyName);
 		}

		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo( System.String propertyName)
		{
			// The result is held in a local so the ST call runs only once. Null maps to null, and
			// anything else to a new CIIsmPropertyInfo.
			ST.IIsmPropertyInfo tempRet = ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).GetPropertyInfo( propertyName);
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
			// The ST list of names is wrapped directly, with no null test.
			return new CIList_string_ ( ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).SupportedProperties());
		}

		IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CIList_string_ ( ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).DefinedProperties());
		}

		System.String IIsmPropertyHolder.GetUserValueString( System.String propertyName)
		{
			return ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).GetUserValueString( propertyName);
		}

		void IIsmPropertyHolder.SetUserValueString( System.String propertyName,  System.String userValue)
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).SetUserValueString( propertyName, userValue);
 		}

		System.String IIsmPropertyHolder.GetCustomProperty( System.String propertyName)
		{
			return ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).GetCustomProperty( propertyName);
		}

		void IIsmPropertyHolder.SetCustomProperty( System.String propertyName,  System.String value)
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).SetCustomProperty( propertyName, value);
 		}

		void IIsmPropertyHolder.ClearCustomProperty( System.String propertyName)
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).ClearCustomProperty( propertyName);
 		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).ClearAllCustomProperties();
 		}

		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CIList_string_ ( ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).DefinedCustomProperties());
		}

		/// <summary>
		/// propertiesToKeep must be non-null, because its GetInterface is called before ST is
		/// reached.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept( IList_string_ propertiesToKeep)
		{
		  	 ( ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial).ClearCustomPropertiesExcept( propertiesToKeep.GetInterface());
 		}

		/// <summary>
		/// These explicit GetInterface versions return the same wrapped object typed as each ST
		/// interface. Code holding an IIsmMaterial, IIsmObject or IIsmPropertyHolder reference
		/// unwraps it through these, as EquivalentTo does with otherObject.
		/// </summary>
		[ComVisible(false)]
		ST.IIsmMaterial IIsmMaterial.GetInterface()
		{
			return ( ST.IIsmMaterial ) mIIsmFeatureMaterial;
		}
		[ComVisible(false)]
		ST.IIsmObject IIsmObject.GetInterface()
		{
			return ( ST.IIsmObject ) mIIsmFeatureMaterial;
		}
		[ComVisible(false)]
		ST.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return ( ST.IIsmPropertyHolder ) mIIsmFeatureMaterial;
		}

		/// <summary>
		/// Returns the raw ST object typed as Object, with no cast, so it works even where a typed
		/// cast would fail.
		/// </summary>
		[ComVisible(false)]
		public  Object GetOriginalObject()
		{
			return mIIsmFeatureMaterial;
		}

	}; // CIIsmFeatureMaterial
} // end of namespace
