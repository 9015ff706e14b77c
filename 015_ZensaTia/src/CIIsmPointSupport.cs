/*
 * Adapts a native ISM point support object to this namespace's interfaces by holding one reference
 * to it and forwarding calls to it. Object-valued results are wrapped in a new adapter on each
 * read, with a native null passed back as null, and adapter-typed arguments are unwrapped with
 * GetInterface before the native call. The 21 nullable direction, stiffness and fixity properties
 * work differently: their adapters are built once in the constructor, all bound to the same native
 * object, and the same instances are returned on every read. Most members are explicit interface
 * implementations, so callers reach them only after casting to the matching interface.
 */
using System;
using WellaNor;

namespace ZensaTia
{
	/// <summary>
	/// Keeps this type out of COM type libraries; the same attribute is repeated on the members
	/// that hand out native interfaces.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmPointSupport : ITypeCast, IIsmPointSupport, IIsmSupportMember, IIsmMember, IIsmObject, IIsmPropertyHolder
	{
		/// <summary>
		/// The single native object behind this adapter. Every forwarding member dereferences it,
		/// and it is never reassigned after construction.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmPointSupport mIIsmPointSupport = null;
		/// <summary>
		/// Twenty-one adapter fields follow: three axes (R, S, T) times seven kinds (translation
		/// direction, translation and rotation stiffness, translation and rotation fixed,
		/// translation and rotation fully fixed). Each is created once in the constructor and
		/// returned as-is by its property, so two reads of one property yield the same reference.
		/// </summary>
		private CIIsmPointSupport_RAxisTranslationDirection mRAxisTranslationDirection = null;
		private CIIsmPointSupport_SAxisTranslationDirection mSAxisTranslationDirection = null;
		private CIIsmPointSupport_TAxisTranslationDirection mTAxisTranslationDirection = null;
		private CIIsmPointSupport_RAxisTranslationStiffness mRAxisTranslationStiffness = null;
		private CIIsmPointSupport_SAxisTranslationStiffness mSAxisTranslationStiffness = null;
		private CIIsmPointSupport_TAxisTranslationStiffness mTAxisTranslationStiffness = null;
		private CIIsmPointSupport_RAxisRotationStiffness mRAxisRotationStiffness = null;
		private CIIsmPointSupport_SAxisRotationStiffness mSAxisRotationStiffness = null;
		private CIIsmPointSupport_TAxisRotationStiffness mTAxisRotationStiffness = null;
		private CIIsmPointSupport_RAxisTranslationFixed mRAxisTranslationFixed = null;
		private CIIsmPointSupport_SAxisTranslationFixed mSAxisTranslationFixed = null;
		private CIIsmPointSupport_TAxisTranslationFixed mTAxisTranslationFixed = null;
		private CIIsmPointSupport_RAxisRotationFixed mRAxisRotationFixed = null;
		private CIIsmPointSupport_SAxisRotationFixed mSAxisRotationFixed = null;
		private CIIsmPointSupport_TAxisRotationFixed mTAxisRotationFixed = null;
		private CIIsmPointSupport_RAxisTranslationFullyFixed mRAxisTranslationFullyFixed = null;
		private CIIsmPointSupport_SAxisTranslationFullyFixed mSAxisTranslationFullyFixed = null;
		private CIIsmPointSupport_TAxisTranslationFullyFixed mTAxisTranslationFullyFixed = null;
		private CIIsmPointSupport_RAxisRotationFullyFixed mRAxisRotationFullyFixed = null;
		private CIIsmPointSupport_SAxisRotationFullyFixed mSAxisRotationFullyFixed = null;
		private CIIsmPointSupport_TAxisRotationFullyFixed mTAxisRotationFullyFixed = null;

		/// <summary>
		/// The argument is stored without a null check, so a null shows up only when a forwarding
		/// member dereferences the field. Each nullable adapter receives the parameter directly
		/// rather than reading the field, so the order of these assignments has no effect.
		/// </summary>
		public CIIsmPointSupport(Bentley.Structural.Ism.Api_5_0.IIsmPointSupport IIsmPointSupport)
		{
			mIIsmPointSupport = IIsmPointSupport;
			mRAxisTranslationDirection = new CIIsmPointSupport_RAxisTranslationDirection(IIsmPointSupport);
			mSAxisTranslationDirection = new CIIsmPointSupport_SAxisTranslationDirection(IIsmPointSupport);
			mTAxisTranslationDirection = new CIIsmPointSupport_TAxisTranslationDirection(IIsmPointSupport);
			mRAxisTranslationStiffness = new CIIsmPointSupport_RAxisTranslationStiffness(IIsmPointSupport);
			mSAxisTranslationStiffness = new CIIsmPointSupport_SAxisTranslationStiffness(IIsmPointSupport);
			mTAxisTranslationStiffness = new CIIsmPointSupport_TAxisTranslationStiffness(IIsmPointSupport);
			mRAxisRotationStiffness = new CIIsmPointSupport_RAxisRotationStiffness(IIsmPointSupport);
			mSAxisRotationStiffness = new CIIsmPointSupport_SAxisRotationStiffness(IIsmPointSupport);
			mTAxisRotationStiffness = new CIIsmPointSupport_TAxisRotationStiffness(IIsmPointSupport);
			mRAxisTranslationFixed = new CIIsmPointSupport_RAxisTranslationFixed(IIsmPointSupport);
			mSAxisTranslationFixed = new CIIsmPointSupport_SAxisTranslationFixed(IIsmPointSupport);
			mTAxisTranslationFixed = new CIIsmPointSupport_TAxisTranslationFixed(IIsmPointSupport);
			mRAxisRotationFixed = new CIIsmPointSupport_RAxisRotationFixed(IIsmPointSupport);
			mSAxisRotationFixed = new CIIsmPointSupport_SAxisRotationFixed(IIsmPointSupport);
			mTAxisRotationFixed = new CIIsmPointSupport_TAxisRotationFixed(IIsmPointSupport);
			mRAxisTranslationFullyFixed = new CIIsmPointSupport_RAxisTranslationFullyFixed(IIsmPointSupport);
			mSAxisTranslationFullyFixed = new CIIsmPointSupport_SAxisTranslationFullyFixed(IIsmPointSupport);
			mTAxisTranslationFullyFixed = new CIIsmPointSupport_TAxisTranslationFullyFixed(IIsmPointSupport);
			mRAxisRotationFullyFixed = new CIIsmPointSupport_RAxisRotationFullyFixed(IIsmPointSupport);
			mSAxisRotationFullyFixed = new CIIsmPointSupport_SAxisRotationFullyFixed(IIsmPointSupport);
			mTAxisRotationFullyFixed = new CIIsmPointSupport_TAxisRotationFullyFixed(IIsmPointSupport);
		}

		/// <summary>
		/// Each read allocates a fresh CIIsmPoint3D around the native point. Two reads therefore
		/// give equal data but distinct references, so compare contents rather than identity. The
		/// setter passes the unwrapped native point straight to the native object.
		/// </summary>
		IIsmPoint3D IIsmPointSupport.Location
		{
			get { return (mIIsmPointSupport.Location == null) ? null : new CIIsmPoint3D(mIIsmPointSupport.Location); }
			set { mIIsmPointSupport.Location = value.GetInterface(); }
		}

		/// <summary>
		/// The R, S and T axes are read-only here. R and S can only be changed together, through
		/// SetRAxisSAxis further down.
		/// </summary>
		IIsmPoint3D IIsmPointSupport.RAxis
		{
			get { return (mIIsmPointSupport.RAxis == null) ? null : new CIIsmPoint3D(mIIsmPointSupport.RAxis); }
		}

		IIsmPoint3D IIsmPointSupport.SAxis
		{
			get { return (mIIsmPointSupport.SAxis == null) ? null : new CIIsmPoint3D(mIIsmPointSupport.SAxis); }
		}

		IIsmPoint3D IIsmPointSupport.TAxis
		{
			get { return (mIIsmPointSupport.TAxis == null) ? null : new CIIsmPoint3D(mIIsmPointSupport.TAxis); }
		}

		/// <summary>
		/// Hands back the nullable adapter built in the constructor, not a value copied at read
		/// time.
		/// </summary>
		public INullableIsmFixityDirection RAxisTranslationDirection
		{
			get { return mRAxisTranslationDirection; }
		}

		public INullableIsmFixityDirection SAxisTranslationDirection
		{
			get { return mSAxisTranslationDirection; }
		}

		public INullableIsmFixityDirection TAxisTranslationDirection
		{
			get { return mTAxisTranslationDirection; }
		}

		/// <summary>
		/// The effective directions come straight from the native object as a plain
		/// IsmFixityDirection with no wrapper. By contrast, RAxisTranslationDirection above goes
		/// through a separate nullable adapter.
		/// </summary>
		IsmFixityDirection IIsmPointSupport.EffectiveRAxisTranslationDirection
		{
			get { return mIIsmPointSupport.EffectiveRAxisTranslationDirection; }
		}

		IsmFixityDirection IIsmPointSupport.EffectiveSAxisTranslationDirection
		{
			get { return mIIsmPointSupport.EffectiveSAxisTranslationDirection; }
		}

		IsmFixityDirection IIsmPointSupport.EffectiveTAxisTranslationDirection
		{
			get { return mIIsmPointSupport.EffectiveTAxisTranslationDirection; }
		}

		/// <summary>
		/// The six stiffness properties and the twelve fixity properties below follow the same
		/// pattern: each returns its constructor-built adapter, typed as INullableDouble or
		/// INullableBool.
		/// </summary>
		public INullableDouble RAxisTranslationStiffness
		{
			get { return mRAxisTranslationStiffness; }
		}

		public INullableDouble SAxisTranslationStiffness
		{
			get { return mSAxisTranslationStiffness; }
		}

		public INullableDouble TAxisTranslationStiffness
		{
			get { return mTAxisTranslationStiffness; }
		}

		public INullableDouble RAxisRotationStiffness
		{
			get { return mRAxisRotationStiffness; }
		}

		public INullableDouble SAxisRotationStiffness
		{
			get { return mSAxisRotationStiffness; }
		}

		public INullableDouble TAxisRotationStiffness
		{
			get { return mTAxisRotationStiffness; }
		}

		public INullableBool RAxisTranslationFixed
		{
			get { return mRAxisTranslationFixed; }
		}

		public INullableBool SAxisTranslationFixed
		{
			get { return mSAxisTranslationFixed; }
		}

		public INullableBool TAxisTranslationFixed
		{
			get { return mTAxisTranslationFixed; }
		}

		public INullableBool RAxisRotationFixed
		{
			get { return mRAxisRotationFixed; }
		}

		public INullableBool SAxisRotationFixed
		{
			get { return mSAxisRotationFixed; }
		}

		public INullableBool TAxisRotationFixed
		{
			get { return mTAxisRotationFixed; }
		}

		public INullableBool RAxisTranslationFullyFixed
		{
			get { return mRAxisTranslationFullyFixed; }
		}

		public INullableBool SAxisTranslationFullyFixed
		{
			get { return mSAxisTranslationFullyFixed; }
		}

		public INullableBool TAxisTranslationFullyFixed
		{
			get { return mTAxisTranslationFullyFixed; }
		}

		public INullableBool RAxisRotationFullyFixed
		{
			get { return mRAxisRotationFullyFixed; }
		}

		public INullableBool SAxisRotationFullyFixed
		{
			get { return mSAxisRotationFullyFixed; }
		}

		public INullableBool TAxisRotationFullyFixed
		{
			get { return mTAxisRotationFullyFixed; }
		}

		/// <summary>
		/// The getter wraps the native list in a new CIList_IIsmSpanningMember_ on every read, or
		/// returns null if the native list is null. The setter replaces the native list with the
		/// unwrapped argument. AddRepresentedMember and RemoveRepresentedMember change it one item
		/// at a time.
		/// </summary>
		IList_IIsmSpanningMember_ IIsmSupportMember.RepresentedMembers
		{
			get { return (mIIsmPointSupport.RepresentedMembers != null) ? new CIList_IIsmSpanningMember_(mIIsmPointSupport.RepresentedMembers) : null; }
			set { mIIsmPointSupport.RepresentedMembers = value.GetInterface(); }
		}

		/// <summary>
		/// Like the other list getters in this class, this reads the native property once for the
		/// null test and again to build the wrapper.
		/// </summary>
		IList_IIsmNode_ IIsmMember.Nodes
		{
			get { return (mIIsmPointSupport.Nodes != null) ? new CIList_IIsmNode_(mIIsmPointSupport.Nodes) : null; }
		}

		IList_IIsmMember_ IIsmMember.NodeConnectedMembers
		{
			get { return (mIIsmPointSupport.NodeConnectedMembers != null) ? new CIList_IIsmMember_(mIIsmPointSupport.NodeConnectedMembers) : null; }
		}

		IList_IIsmReaction_ IIsmMember.Reactions
		{
			get { return (mIIsmPointSupport.Reactions != null) ? new CIList_IIsmReaction_(mIIsmPointSupport.Reactions) : null; }
		}

		IList_IIsmPointReaction_ IIsmMember.PointReactions
		{
			get { return (mIIsmPointSupport.PointReactions != null) ? new CIList_IIsmPointReaction_(mIIsmPointSupport.PointReactions) : null; }
		}

		/// <summary>
		/// Setting the story unwraps the argument and assigns the native story object. Reading it
		/// wraps any non-null result in a new CIIsmStory.
		/// </summary>
		IIsmStory IIsmMember.Story
		{
			get { return (mIIsmPointSupport.Story == null) ? null : new CIIsmStory(mIIsmPointSupport.Story); }
			set { mIIsmPointSupport.Story = value.GetInterface(); }
		}

		/// <summary>
		/// The plain string and bool members from here to IsSubObject are public pass-throughs of
		/// native values. They are usable without a cast because they are not explicit
		/// implementations.
		/// </summary>
		public string Id
		{
			get { return mIIsmPointSupport.Id; }
		}

		public string ShortId
		{
			get { return mIIsmPointSupport.ShortId; }
		}

		public bool IsValid
		{
			get { return mIIsmPointSupport.IsValid; }
		}

		/// <summary>
		/// Model, ShadowObject and AssignedToSubStructures wrap their native results in new adapter
		/// objects on each read, returning null when the native value is null.
		/// </summary>
		IIsmModel IIsmObject.Model
		{
			get { return (mIIsmPointSupport.Model == null) ? null : new CIIsmModel(mIIsmPointSupport.Model); }
		}

		IsmObjectType IIsmObject.IsmType
		{
			get { return mIIsmPointSupport.IsmType; }
		}

		public string Name
		{
			get { return mIIsmPointSupport.Name; }
			set { mIIsmPointSupport.Name = value; }
		}

		public bool IsSubObject
		{
			get { return mIIsmPointSupport.IsSubObject; }
		}

		IIsmObject IIsmObject.ShadowObject
		{
			get { return (mIIsmPointSupport.ShadowObject == null) ? null : new CIIsmObject(mIIsmPointSupport.ShadowObject); }
		}

		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get { return (mIIsmPointSupport.AssignedToSubStructures != null) ? new CIList_IIsmSubStructure_(mIIsmPointSupport.AssignedToSubStructures) : null; }
		}

		/// <summary>
		/// Public typed accessor for the wrapped native point support, returning the stored
		/// reference itself.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmPointSupport GetInterface()
		{
			return mIIsmPointSupport;
		}

		/// <summary>
		/// Both axis points are unwrapped and passed to the native object in one call, so R and S
		/// are set together.
		/// </summary>
		void IIsmPointSupport.SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis)
		{
			mIIsmPointSupport.SetRAxisSAxis(rAxis.GetInterface(), sAxis.GetInterface());
		}

		/// <summary>
		/// Returns the native boolean result unchanged; the tolerance is passed through without
		/// validation.
		/// </summary>
		bool IIsmPointSupport.CopyShadowId(Double tolerance)
		{
			return mIIsmPointSupport.CopyShadowId(tolerance);
		}

		/// <summary>
		/// The spanning member is unwrapped to its native interface. The native bool result is
		/// returned as-is.
		/// </summary>
		bool IIsmSupportMember.AddRepresentedMember(IIsmSpanningMember member)
		{
			return mIIsmPointSupport.AddRepresentedMember(member.GetInterface());
		}

		bool IIsmSupportMember.RemoveRepresentedMember(IIsmSpanningMember member)
		{
			return mIIsmPointSupport.RemoveRepresentedMember(member.GetInterface());
		}
		/// <summary>
		/// Each story and member query below unwraps its argument and returns the native answer
		/// unchanged.
		/// </summary>
		bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
		{
			return mIIsmPointSupport.IsNodeConnectedTo(member.GetInterface());
		}

		bool IIsmMember.TouchesStory(IIsmStory story)
		{
			return mIIsmPointSupport.TouchesStory(story.GetInterface());
		}

		bool IIsmMember.TouchesOrOnStory(IIsmStory story)
		{
			return mIIsmPointSupport.TouchesOrOnStory(story.GetInterface());
		}

		/// <summary>
		/// Unlike the property getters, the list returned by the native call is wrapped without a
		/// null test.
		/// </summary>
		IList_IIsmStory_ IIsmMember.StoriesTouched()
		{
			return new CIList_IIsmStory_(mIIsmPointSupport.StoriesTouched());
		}

		IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
		{
			return new CIList_IIsmStory_(mIIsmPointSupport.StoriesTouchedOrOn());
		}

		bool IIsmMember.IsSpanningMember()
		{
			return mIIsmPointSupport.IsSpanningMember();
		}

		bool IIsmMember.IsSupportMember()
		{
			return mIIsmPointSupport.IsSupportMember();
		}

		void IIsmObject.RemoveFromModel()
		{
			mIIsmPointSupport.RemoveFromModel();
		}

		/// <summary>
		/// The longTag flag is passed through unchanged, and the native tag string is returned
		/// as-is.
		/// </summary>
		string IIsmObject.ErrorReportingTag(bool longTag)
		{
			return mIIsmPointSupport.ErrorReportingTag(longTag);
		}

		bool IIsmObject.CopyShadowProperty(string propertyName)
		{
			return mIIsmPointSupport.CopyShadowProperty(propertyName);
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return mIIsmPointSupport.CopyAllShadowProperties();
		}
		bool IIsmObject.SupportsCommand(string command)
		{
			return mIIsmPointSupport.SupportsCommand(command);
		}

		/// <summary>
		/// The parameter array is unwrapped, but the result is returned as the raw native Object
		/// with no adapter around it.
		/// </summary>
		Object IIsmObject.Command(string command, Object_Array parameters)
		{
			return mIIsmPointSupport.Command(command, parameters.GetInterface());
		}

		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			// Both comparison methods unwrap the other object to its native IIsmObject before the
			// native call.
			return mIIsmPointSupport.EquivalentTo(otherObject.GetInterface());
		}

		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return mIIsmPointSupport.DifferencesFrom(otherObject.GetInterface());
		}

		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
		{
			// The unwrapped skip list is cast to IEnumerable<string> because that is the type the
			// native StandardsCheck takes. If the unwrapped object does not implement it, the cast
			// throws InvalidCastException before the native call runs.
			return new CIList_IIsmStandardsError_(mIIsmPointSupport.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
		}

		/// <summary>
		/// Assigning to and removing from a sub-structure both unwrap the sub-structure argument
		/// and return nothing.
		/// </summary>
		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmPointSupport.AssignToSubStructure(subStructure.GetInterface());
		}

		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmPointSupport.RemoveFromSubStructure(subStructure.GetInterface());
		}

		/// <summary>
		/// Property values pass through as plain Objects in both directions, so callers see native
		/// values rather than adapters.
		/// </summary>
		Object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			return mIIsmPointSupport.GetProperty(propertyName);
		}

		Object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, Object defaultValue)
		{
			return mIIsmPointSupport.GetPropertyOrDefault(propertyName, defaultValue);
		}

		void IIsmPropertyHolder.SetProperty(string propertyName, Object value)
		{
			mIIsmPointSupport.SetProperty(propertyName, value);
		}

		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return mIIsmPointSupport.IsPropertySupported(propertyName);
		}

		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return mIIsmPointSupport.IsPropertyDefined(propertyName);
		}

		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			mIIsmPointSupport.ClearProperty(propertyName);
		}

		/// <summary>
		/// The native result is held in a local so GetPropertyInfo runs only once. It is then
		/// wrapped, or null is returned.
		/// </summary>
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo nativeResult = mIIsmPointSupport.GetPropertyInfo(propertyName);
			return (nativeResult == null) ? null : new CIIsmPropertyInfo(nativeResult);
		}

		/// <summary>
		/// The string-list results below are wrapped in a new CIList_string_ on each call.
		/// </summary>
		IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			return new CIList_string_(mIIsmPointSupport.SupportedProperties());
		}

		IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CIList_string_(mIIsmPointSupport.DefinedProperties());
		}

		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return mIIsmPointSupport.GetUserValueString(propertyName);
		}

		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			mIIsmPointSupport.SetUserValueString(propertyName, userValue);
		}

		/// <summary>
		/// Custom properties are read and written as strings, keyed by name, directly on the native
		/// object.
		/// </summary>
		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return mIIsmPointSupport.GetCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			mIIsmPointSupport.SetCustomProperty(propertyName, value);
		}

		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			mIIsmPointSupport.ClearCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			mIIsmPointSupport.ClearAllCustomProperties();
		}

		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CIList_string_(mIIsmPointSupport.DefinedCustomProperties());
		}

		/// <summary>
		/// The keep-list is unwrapped to its native form before the native clear runs.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
		{
			mIIsmPointSupport.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}

		/// <summary>
		/// This and the next three explicit GetInterface methods all return the same stored
		/// reference, converted to the base native interface each local interface expects. The
		/// conversions compile only because the native IIsmPointSupport derives from those native
		/// interfaces.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSupportMember IIsmSupportMember.GetInterface()
		{
			return mIIsmPointSupport;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmMember IIsmMember.GetInterface()
		{
			return mIIsmPointSupport;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmPointSupport;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmPointSupport;
		}

		/// <summary>
		/// Returns the wrapped native object typed as object, the same reference that every
		/// GetInterface method returns.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmPointSupport;
		}

	}
}
