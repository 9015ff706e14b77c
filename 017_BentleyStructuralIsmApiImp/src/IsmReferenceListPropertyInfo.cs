/*
 * Exposes a list-valued reference property of ISM objects, stored as EC relationships of one named
 * relationship class followed in one direction. Reads call IsmRelationshipHelper.GetRelationships
 * and wrap each related EC instance as a ListItemType object. Writes unwrap the items to their EC
 * instances and call SetRelationships. A null or empty list clears them. The Forward direction
 * marks this side as controlling, which also decides whether a force clear is allowed.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Bentley.ECObjects.Schema;
using Bentley.ECObjects.Instance;


namespace Bentley.Structural.Ism.ApiImp
	{
	/// <summary>
	/// A type-safe implementation of IIsmListReferenceProperty.
	/// </summary>
	public class IsmReferenceListPropertyInfo<ListItemType> : IsmAbstractReferenceListPropertyInfo where ListItemType : IsmObject
		{
		private string m_ecRelationshipName;
		private RelatedInstanceDirection m_ecRelationshipDirection;
		public override Type ListItemValueType
			{
			get
				{
				return typeof(ListItemType);
				}
			}

		public override bool IsControllingReferenceProperty
			{
			get
				{
				// Forward means this instance is the relationship source. Only that side reports
				// itself as controlling, and CanForceClearProperty returns this same value.
				return m_ecRelationshipDirection == RelatedInstanceDirection.Forward;
				}
			}

		public string EcRelationshipName
			{
			get
				{
				return m_ecRelationshipName;
				}
			}

		public RelatedInstanceDirection EcRelationshipDirection
			{
			get
				{
				return m_ecRelationshipDirection;
				}
			}

		public override bool IsChangeManagementEditable
			{
			get
				{
				return false;
				}
			}

		/// <summary>
		/// Initializes a new instance of the IsmReferenceListPropertyInfo class.
		/// </summary>
		/// <param name="ecRelationshipName">Control property is on the Source, and target is of this type</param>
		public IsmReferenceListPropertyInfo( string propertyName,
		                                          Api firstApiSupported,
		                                          Api lastApiSupported,
		                                          PropertyEditability editability,
		                                          string ecRelationshipName,
		                                          RelatedInstanceDirection ecRelationshipDirection,
		                                          ReferenceRequirement requirement )
			: base( propertyName, firstApiSupported, lastApiSupported, typeof(IList<ListItemType>), editability, requirement )
			{
			m_ecRelationshipName = ecRelationshipName;
			m_ecRelationshipDirection = ecRelationshipDirection;
			}

		protected override string InternalGetUserValueString( IECPropertyValue ecValue, int significantFigures )
			{
			// This overload raises an internal error. The display text is built from the whole
			// instance in the overload below, because a single property value cannot reach the
			// related instances.
			IsmExceptionHelper.ThrowInternalError( "This method should never be called for this class." );
			return null;
			}

		protected override string InternalGetUserValueString( IECInstance ecInstance, int significantFigures )
			{
			IList<IECInstance> relatedInstances = IsmRelationshipHelper.GetRelationships( EcRelationshipName, EcRelationshipDirection, ecInstance, null );
			// A null result from the helper shows the translated not-set text, while an empty list
			// gives an empty string.
			if ( relatedInstances == null )
				{
				return IsmTranslation.PropertyNotSetString;
				}

			// let's guess 30 characters per ref to start with.
			int initialBufferSize = relatedInstances.Count * 30;
			var sb = new StringBuilder( initialBufferSize );

			foreach ( IECInstance relatedInstance in relatedInstances )
				{
				IECClass ismType = relatedInstance.ClassDefinition;

				string ismTypeLabel = IsmSchema.GetIsmTypeDisplayLabel( ismType );
				IECPropertyValue nameValue = relatedInstance[ "Name" ];
				string instanceName;
				// A null Name becomes an empty name rather than failing on StringValue.
				if ( nameValue.IsNull )
					instanceName = "";
				else
					instanceName = nameValue.StringValue;

				// For example, related instances named B1 with label Beam and an unnamed one with
				// label Column give "[B1(Beam)][(Column)]", built in a buffer presized to 2 * 30 =
				// 60 characters.
				sb.Append( "[" + instanceName + "(" + ismTypeLabel + ")]" );
				}
			return sb.ToString();
			}

		protected override void InternalSetUserValueString( IECInstance ecInstance, string userValue )
			{
			IsmExceptionHelper.ThrowUnimplemented();
			//It will at least be usefull to be able to clear this property
			if ( userValue.Equals( "" ) || userValue.Equals( IsmTranslation.PropertyNotSetString ) )
				{
				ClearProperty( ecInstance );
				}
			}

		public override bool CanForceClearProperty()
			{
			return IsControllingReferenceProperty;
			}

		protected override void InternalForceClearProperty( IECInstance ecInstance )
			{
			// Passing null as the related list clears every relationship of this name and
			// direction on the instance.
			IsmRelationshipHelper.SetRelationships( EcRelationshipName, EcRelationshipDirection, ecInstance, null, IsmPropertyHolder.RealModelFromInstance( ecInstance ) );
			}

		public override bool IsPropertyDefined( IECInstance ecInstance )
			{
			IList<IECInstance> relatedInstances = IsmRelationshipHelper.GetRelationships( EcRelationshipName, EcRelationshipDirection, ecInstance, IsmPropertyHolder.RealModelFromInstance( ecInstance ) );
			if ( relatedInstances == null )
				{
				return false;
				}

			// The property counts as defined only when at least one related instance exists.
			return ( relatedInstances.Count > 0 );
			}

		protected override Object InternalForceGetProperty( IECInstance ecInstance )
			{
			IList<IECInstance> relatedInstances = IsmRelationshipHelper.GetRelationships( EcRelationshipName, EcRelationshipDirection, ecInstance, IsmPropertyHolder.RealModelFromInstance( ecInstance ) );
			if ( relatedInstances == null )
				{
				return null;
				}

			var result = new List<ListItemType>( relatedInstances.Count );

			foreach ( IECInstance relatedInstance in relatedInstances )
				{
				// The explicit cast throws if the wrapper for a related instance is not a
				// ListItemType.
				var ismObject = (ListItemType) IsmWrapper.IsmObjectFromEcInstance( relatedInstance );
				result.Add( ismObject );
				}

			return result;
			}

		protected override void InternalForceSetProperty( IECInstance ecInstance, Object newValue )
			{
			if ( newValue == null )
				{
				// Setting null is treated the same as clearing.
				InternalForceClearProperty( ecInstance );
				return;
				}

			CheckLegalType( newValue );

			IsmModel ismModel = IsmPropertyHolder.RealModelFromInstance( ecInstance );

			// CheckLegalType runs before this cast.
			var listItems = (IList<ListItemType>) newValue;

			var relatedEcInstances = new List<IECInstance>( listItems.Count );
			foreach ( ListItemType listItem in listItems )
				{
				if ( listItem == null )
					{
					IsmExceptionHelper.ThrowArgumentInvalid( "newValue", "Null items in reference lists not supported." );
					}

				var ism = (IsmObject) listItem;
				// The models are compared by reference through object, so any overloaded equality
				// is bypassed. Items must belong to the same model as the owning instance.
				if ( (object) ism.Model != (object) ismModel )
					{
					IsmExceptionHelper.ThrowArgumentInvalid( "newValue", "Cannot set an IIsmObject from a different IIsmModel as a property value" );
					}
				relatedEcInstances.Add( ism.EcInstance );
				}

			// An empty list clears the relationships instead of setting an empty set.
			if ( relatedEcInstances.Count == 0 )
				{
				InternalForceClearProperty( ecInstance );
				return;
				}

			IsmRelationshipHelper.SetRelationships( EcRelationshipName, EcRelationshipDirection, ecInstance, relatedEcInstances, ismModel );
			}

		public override void Debug_CheckConsistency( IECClass ecClass )
			{
			IECSchema schema = IsmSchema.GetSchema();
			IECClass iEcClass = schema[ EcRelationshipName ];
			var relationshipClass = iEcClass as IECRelationshipClass;
			// Fetching the attributes builds and caches the relationship wrapper in the factory,
			// and the result is discarded. If the name is not a relationship class, the cast gives
			// null, and Get returns null without caching.
			IsmEcAttributeFactory.Get( relationshipClass );
			}
		}
	}
