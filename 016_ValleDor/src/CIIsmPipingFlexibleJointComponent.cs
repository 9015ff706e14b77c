/*
 * Wraps a piping flexible joint object from the external structural API so that callers can work
 * with it through this assembly's own interfaces. Each member either forwards to the wrapped
 * object or wraps its result in the matching local wrapper type. A reference or list that comes
 * back null is returned as null. Parameters that are local wrappers are unwrapped with
 * GetInterface before the call goes down. The five nullable-value members are built once in the
 * constructor, and each holds the same wrapped object.
 */
using CalteRio;
using System.Runtime.InteropServices;

namespace ValleDor
{
	/// <summary>
	/// Marking the class ComVisible(false) hides it from COM clients, so it is used only from
	/// managed code.
	/// </summary>
	[ComVisible(false)]
	public class CIIsmPipingFlexibleJointComponent : ITypeCast, IIsmPipingFlexibleJointComponent, IIsmPipingComponent, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
	{
		/// <summary>
		/// This is the one wrapped object that every member reads, writes or forwards to. It is set
		/// only in the constructor and never changes afterwards.
		/// </summary>
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent mIIsmPipingFlexibleJointComponent;

		/// <summary>
		/// This wrapper and the four that follow are created once per instance and returned by
		/// their public properties, so repeated reads give back the same wrapper object.
		/// </summary>
		private CIIsmPipingFlexibleJointComponent_IsRigid mIsRigid;

		private CIIsmPipingFlexibleJointComponent_Diameter mDiameter;

		private CIIsmPipingFlexibleJointComponent_NominalDiameter mNominalDiameter;

		private CIIsmPipingFlexibleJointComponent_WallThickness mWallThickness;

		private CIIsmPipingFlexibleJointComponent_LoadResistance mLoadResistance;

		/// <summary>
		/// The getter builds a new CIIsmLineSegment3D on every read, so two reads never return the
		/// same reference. The setter calls GetInterface on the value, so a null value throws
		/// NullReferenceException instead of clearing the location.
		/// </summary>
		IIsmLineSegment3D IIsmPipingFlexibleJointComponent.Location
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.Location == null)
				{
					return null;
				}
				return new CIIsmLineSegment3D(mIIsmPipingFlexibleJointComponent.Location);
			}
			set
			{
				mIIsmPipingFlexibleJointComponent.Location = value.GetInterface();
			}
		}

		public INullableBool IsRigid => mIsRigid;

		/// <summary>
		/// Exposes the same underlying location as the general piping-component geometry. The
		/// getter decides null from the joint's line-segment Location but wraps the Location read
		/// through the piping-component interface.
		/// </summary>
		IIsmGeometric3D IIsmPipingComponent.Location
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.Location == null)
				{
					return null;
				}
				return new CIIsmGeometric3D(((Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent)mIIsmPipingFlexibleJointComponent).Location);
			}
			set
			{
				// The underlying joint only stores a line segment, so the value's interface is
				// cast through object to a line segment. Any other geometry makes this cast throw
				// InvalidCastException.
				mIIsmPipingFlexibleJointComponent.Location = (Bentley.Structural.Ism.Api_7_0.IIsmLineSegment3D)(object)value.GetInterface();
			}
		}

		public INullableDouble Diameter => mDiameter;

		public INullableDouble NominalDiameter => mNominalDiameter;

		public INullableDouble WallThickness => mWallThickness;

		/// <summary>
		/// Returns a new list wrapper on each read, or null when the wrapped object has no ordered
		/// node list. This differs from the Nodes property of the member interface.
		/// </summary>
		IList_IIsmNode_ IIsmPipingComponent.NodesInOrder
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.NodesInOrder != null)
				{
					return new CIList_IIsmNode_(mIIsmPipingFlexibleJointComponent.NodesInOrder);
				}
				return null;
			}
		}

		/// <summary>
		/// Orientation is handled as a point, wrapped fresh on each get. As with the other setters,
		/// the value must not be null.
		/// </summary>
		IIsmPoint3D IIsmPipingComponent.Orientation
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.Orientation == null)
				{
					return null;
				}
				return new CIIsmPoint3D(mIIsmPipingFlexibleJointComponent.Orientation);
			}
			set
			{
				mIIsmPipingFlexibleJointComponent.Orientation = value.GetInterface();
			}
		}

		/// <summary>
		/// PipingLine and Material below follow the same pattern as Location: a null check and a
		/// new wrapper on get, and the value unwrapped on set.
		/// </summary>
		IIsmPipingLine IIsmPipingMember.PipingLine
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.PipingLine == null)
				{
					return null;
				}
				return new CIIsmPipingLine(mIIsmPipingFlexibleJointComponent.PipingLine);
			}
			set
			{
				mIIsmPipingFlexibleJointComponent.PipingLine = value.GetInterface();
			}
		}

		IIsmPipingMemberMaterial IIsmPipingMember.Material
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.Material == null)
				{
					return null;
				}
				return new CIIsmPipingMemberMaterial(mIIsmPipingFlexibleJointComponent.Material);
			}
			set
			{
				mIIsmPipingFlexibleJointComponent.Material = value.GetInterface();
			}
		}

		/// <summary>
		/// Nodes, NodeConnectedMembers and Loads are each wrapped in a new list wrapper on every
		/// read. The null check comes first, so a missing list reaches the caller as null and not
		/// as an empty wrapper.
		/// </summary>
		IList_IIsmNode_ IIsmMember.Nodes
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.Nodes != null)
				{
					return new CIList_IIsmNode_(mIIsmPipingFlexibleJointComponent.Nodes);
				}
				return null;
			}
		}

		IList_IIsmMember_ IIsmMember.NodeConnectedMembers
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.NodeConnectedMembers != null)
				{
					return new CIList_IIsmMember_(mIIsmPipingFlexibleJointComponent.NodeConnectedMembers);
				}
				return null;
			}
		}

		IList_IIsmMemberLoad_ IIsmMember.Loads
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.Loads != null)
				{
					return new CIList_IIsmMemberLoad_(mIIsmPipingFlexibleJointComponent.Loads);
				}
				return null;
			}
		}

		public INullableIsmLoadResistance LoadResistance => mLoadResistance;

		/// <summary>
		/// The Story setter needs a non-null story, because it calls GetInterface on the value.
		/// </summary>
		IIsmStory IIsmMember.Story
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.Story == null)
				{
					return null;
				}
				return new CIIsmStory(mIIsmPipingFlexibleJointComponent.Story);
			}
			set
			{
				mIIsmPipingFlexibleJointComponent.Story = value.GetInterface();
			}
		}

		/// <summary>
		/// Id, ShortId, IsValid, Name and IsSubObject below pass straight through to the wrapped
		/// object, with no caching or conversion.
		/// </summary>
		public string Id => mIIsmPipingFlexibleJointComponent.Id;

		public string ShortId => mIIsmPipingFlexibleJointComponent.ShortId;

		public bool IsValid => mIIsmPipingFlexibleJointComponent.IsValid;

		/// <summary>
		/// Model only has a getter, so the owning model cannot be changed through this wrapper.
		/// </summary>
		IIsmModel IIsmObject.Model
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.Model == null)
				{
					return null;
				}
				return new CIIsmModel(mIIsmPipingFlexibleJointComponent.Model);
			}
		}

		IsmObjectType IIsmObject.IsmType => mIIsmPipingFlexibleJointComponent.IsmType;

		public string Name
		{
			get
			{
				return mIIsmPipingFlexibleJointComponent.Name;
			}
			set
			{
				mIIsmPipingFlexibleJointComponent.Name = value;
			}
		}

		public bool IsSubObject => mIIsmPipingFlexibleJointComponent.IsSubObject;

		/// <summary>
		/// The shadow object is wrapped as a plain CIIsmObject, so callers see only the general
		/// object interface even when the shadow is a more specific type.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.ShadowObject == null)
				{
					return null;
				}
				return new CIIsmObject(mIIsmPipingFlexibleJointComponent.ShadowObject);
			}
		}

		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if (mIIsmPipingFlexibleJointComponent.AssignedToSubStructures != null)
				{
					return new CIList_IIsmSubStructure_(mIIsmPipingFlexibleJointComponent.AssignedToSubStructures);
				}
				return null;
			}
		}

		/// <summary>
		/// The constructor does not check its argument for null. Each nullable-value wrapper is
		/// given the same underlying object, so its reads and writes act on the same data as this
		/// class.
		/// </summary>
		public CIIsmPipingFlexibleJointComponent(Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent IIsmPipingFlexibleJointComponent)
		{
			mIIsmPipingFlexibleJointComponent = IIsmPipingFlexibleJointComponent;
			mIsRigid = new CIIsmPipingFlexibleJointComponent_IsRigid(IIsmPipingFlexibleJointComponent);
			mDiameter = new CIIsmPipingFlexibleJointComponent_Diameter(IIsmPipingFlexibleJointComponent);
			mNominalDiameter = new CIIsmPipingFlexibleJointComponent_NominalDiameter(IIsmPipingFlexibleJointComponent);
			mWallThickness = new CIIsmPipingFlexibleJointComponent_WallThickness(IIsmPipingFlexibleJointComponent);
			mLoadResistance = new CIIsmPipingFlexibleJointComponent_LoadResistance(IIsmPipingFlexibleJointComponent);
		}

		/// <summary>
		/// Returns the wrapped object itself, so the caller can drop down to the external API
		/// directly.
		/// </summary>
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_7_0.IIsmPipingFlexibleJointComponent GetInterface()
		{
			return mIIsmPipingFlexibleJointComponent;
		}

		bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
		{
			// The other member is unwrapped before the call, so the test runs between the two
			// underlying objects.
			return mIIsmPipingFlexibleJointComponent.IsNodeConnectedTo(member.GetInterface());
		}

		bool IIsmMember.TouchesStory(IIsmStory story)
		{
			return mIIsmPipingFlexibleJointComponent.TouchesStory(story.GetInterface());
		}

		bool IIsmMember.TouchesOrOnStory(IIsmStory story)
		{
			return mIIsmPipingFlexibleJointComponent.TouchesOrOnStory(story.GetInterface());
		}

		/// <summary>
		/// Unlike the property getters, StoriesTouched and StoriesTouchedOrOn wrap the returned
		/// list without a null check.
		/// </summary>
		IList_IIsmStory_ IIsmMember.StoriesTouched()
		{
			return new CIList_IIsmStory_(mIIsmPipingFlexibleJointComponent.StoriesTouched());
		}

		IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
		{
			return new CIList_IIsmStory_(mIIsmPipingFlexibleJointComponent.StoriesTouchedOrOn());
		}

		void IIsmObject.RemoveFromModel()
		{
			mIIsmPipingFlexibleJointComponent.RemoveFromModel();
		}

		string IIsmObject.ErrorReportingTag(bool longTag)
		{
			return mIIsmPipingFlexibleJointComponent.ErrorReportingTag(longTag);
		}

		bool IIsmObject.CopyShadowProperty(string propertyName)
		{
			return mIIsmPipingFlexibleJointComponent.CopyShadowProperty(propertyName);
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return mIIsmPipingFlexibleJointComponent.CopyAllShadowProperties();
		}

		bool IIsmObject.SupportsCommand(string command)
		{
			return mIIsmPipingFlexibleJointComponent.SupportsCommand(command);
		}

		/// <summary>
		/// The parameter array is unwrapped before it is passed on. The result comes back as a raw
		/// object with no wrapping.
		/// </summary>
		object IIsmObject.Command(string command, CalteRio.Object_Array parameters)
		{
			return mIIsmPipingFlexibleJointComponent.Command(command, parameters.GetInterface());
		}

		/// <summary>
		/// EquivalentTo and DifferencesFrom compare the underlying objects, found by calling
		/// GetInterface on the other wrapper.
		/// </summary>
		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			return mIIsmPipingFlexibleJointComponent.EquivalentTo(otherObject.GetInterface());
		}

		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return mIIsmPipingFlexibleJointComponent.DifferencesFrom(otherObject.GetInterface());
		}

		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
		{
			// The unwrapped skip list is cast to IEnumerable<string>. If the underlying sequence
			// is not that type, the cast throws InvalidCastException.
			return new CIList_IIsmStandardsError_(mIIsmPipingFlexibleJointComponent.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
		}

		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmPipingFlexibleJointComponent.AssignToSubStructure(subStructure.GetInterface());
		}

		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmPipingFlexibleJointComponent.RemoveFromSubStructure(subStructure.GetInterface());
		}

		/// <summary>
		/// The property-holder members below forward names and values unchanged. Values come back
		/// as the raw objects the wrapped instance returns.
		/// </summary>
		object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			return mIIsmPipingFlexibleJointComponent.GetProperty(propertyName);
		}

		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			return mIIsmPipingFlexibleJointComponent.GetPropertyOrDefault(propertyName, defaultValue);
		}

		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			mIIsmPipingFlexibleJointComponent.SetProperty(propertyName, value);
		}

		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return mIIsmPipingFlexibleJointComponent.IsPropertySupported(propertyName);
		}

		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return mIIsmPipingFlexibleJointComponent.IsPropertyDefined(propertyName);
		}

		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			mIIsmPipingFlexibleJointComponent.ClearProperty(propertyName);
		}

		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			// The result is kept in a local so the underlying call runs once. It then feeds both
			// the null test and the wrapper.
			Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo iIsmPropertyInfo = mIIsmPipingFlexibleJointComponent.GetPropertyInfo(propertyName);
			if (iIsmPropertyInfo == null)
			{
				return null;
			}
			return new CIIsmPropertyInfo(iIsmPropertyInfo);
		}

		IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			// SupportedProperties, DefinedProperties and DefinedCustomProperties each wrap the
			// returned string list in a new CIList_string_.
			return new CIList_string_(mIIsmPipingFlexibleJointComponent.SupportedProperties());
		}

		IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CIList_string_(mIIsmPipingFlexibleJointComponent.DefinedProperties());
		}

		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return mIIsmPipingFlexibleJointComponent.GetUserValueString(propertyName);
		}

		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			mIIsmPipingFlexibleJointComponent.SetUserValueString(propertyName, userValue);
		}

		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return mIIsmPipingFlexibleJointComponent.GetCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			mIIsmPipingFlexibleJointComponent.SetCustomProperty(propertyName, value);
		}

		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			mIIsmPipingFlexibleJointComponent.ClearCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			mIIsmPipingFlexibleJointComponent.ClearAllCustomProperties();
		}

		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CIList_string_(mIIsmPipingFlexibleJointComponent.DefinedCustomProperties());
		}

		void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
		{
			// The keep-list is unwrapped to its underlying list before the call.
			mIIsmPipingFlexibleJointComponent.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}

		/// <summary>
		/// This GetInterface override and the four that follow return the same object typed as each
		/// base interface. This compiles without casts only because the underlying joint interface
		/// derives from each of them.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPipingComponent IIsmPipingComponent.GetInterface()
		{
			return mIIsmPipingFlexibleJointComponent;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface()
		{
			return mIIsmPipingFlexibleJointComponent;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface()
		{
			return mIIsmPipingFlexibleJointComponent;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmPipingFlexibleJointComponent;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmPipingFlexibleJointComponent;
		}

		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmPipingFlexibleJointComponent;
		}
	}
}
