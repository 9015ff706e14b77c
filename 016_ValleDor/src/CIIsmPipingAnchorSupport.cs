/*
 * Presents one piping anchor support object from the underlying ISM API through this program's
 * interfaces of the same names. The constructor stores the underlying object and builds one helper
 * per nullable property, each given that same object, and the property getters hand those helpers
 * out. Every other member forwards straight to the stored object. Arguments of this program's
 * types are unwrapped with GetInterface, and non-null results are wrapped in new C-prefixed
 * instances. Setters write through at once; apart from the stored reference and the helpers, the
 * class keeps no state of its own.
 */
using Bentley.Structural.Ism.Api_7_0;
using CalteRio;

namespace ValleDor
{
	/// <summary>
	/// Marking the class ComVisible(false) keeps it out of COM type library export, so COM clients
	/// cannot see it even if the assembly is COM-visible.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmPipingAnchorSupport : ITypeCast, IIsmPipingAnchorSupport, IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
	{
		/// <summary>
		/// The single underlying object that every member reads, writes or calls. It is assigned
		/// only in the constructor. All GetInterface overloads and GetOriginalObject return this
		/// same reference.
		/// </summary>
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingAnchorSupport mIIsmPipingAnchorSupport;

		/// <summary>
		/// The three translation-direction helpers are built once in the constructor. Their getters
		/// return the same instance on every read, so every caller shares one helper per property.
		/// </summary>
		private CIIsmPipingAnchorSupport_RAxisTranslationDirection mRAxisTranslationDirection;

		private CIIsmPipingAnchorSupport_SAxisTranslationDirection mSAxisTranslationDirection;

		private CIIsmPipingAnchorSupport_TAxisTranslationDirection mTAxisTranslationDirection;

		/// <summary>
		/// Stiffness helpers, typed as INullableDouble by their getters. There are three for
		/// translation and three for rotation, one per R, S and T axis.
		/// </summary>
		private CIIsmPipingAnchorSupport_RAxisTranslationStiffness mRAxisTranslationStiffness;

		private CIIsmPipingAnchorSupport_SAxisTranslationStiffness mSAxisTranslationStiffness;

		private CIIsmPipingAnchorSupport_TAxisTranslationStiffness mTAxisTranslationStiffness;

		private CIIsmPipingAnchorSupport_RAxisRotationStiffness mRAxisRotationStiffness;

		private CIIsmPipingAnchorSupport_SAxisRotationStiffness mSAxisRotationStiffness;

		private CIIsmPipingAnchorSupport_TAxisRotationStiffness mTAxisRotationStiffness;

		/// <summary>
		/// Fixed-flag helpers, typed as INullableBool by their getters. There is one per axis for
		/// translation and for rotation.
		/// </summary>
		private CIIsmPipingAnchorSupport_RAxisTranslationFixed mRAxisTranslationFixed;

		private CIIsmPipingAnchorSupport_SAxisTranslationFixed mSAxisTranslationFixed;

		private CIIsmPipingAnchorSupport_TAxisTranslationFixed mTAxisTranslationFixed;

		private CIIsmPipingAnchorSupport_RAxisRotationFixed mRAxisRotationFixed;

		private CIIsmPipingAnchorSupport_SAxisRotationFixed mSAxisRotationFixed;

		private CIIsmPipingAnchorSupport_TAxisRotationFixed mTAxisRotationFixed;

		/// <summary>
		/// FullyFixed helpers, separate from the Fixed helpers above. Each axis and motion kind
		/// therefore has two independent boolean helpers.
		/// </summary>
		private CIIsmPipingAnchorSupport_RAxisTranslationFullyFixed mRAxisTranslationFullyFixed;

		private CIIsmPipingAnchorSupport_SAxisTranslationFullyFixed mSAxisTranslationFullyFixed;

		private CIIsmPipingAnchorSupport_TAxisTranslationFullyFixed mTAxisTranslationFullyFixed;

		private CIIsmPipingAnchorSupport_RAxisRotationFullyFixed mRAxisRotationFullyFixed;

		private CIIsmPipingAnchorSupport_SAxisRotationFullyFixed mSAxisRotationFullyFixed;

		private CIIsmPipingAnchorSupport_TAxisRotationFullyFixed mTAxisRotationFullyFixed;

		/// <summary>
		/// The last four helpers follow the same pattern as the axis helpers. They are built from
		/// the same underlying object and exposed through plain getters.
		/// </summary>
		private CIIsmPipingAnchorSupport_ComponentWeight mComponentWeight;

		private CIIsmPipingAnchorSupport_IsConnectedToGround mIsConnectedToGround;

		private CIIsmPipingAnchorSupport_PipeDiameter mPipeDiameter;

		private CIIsmPipingAnchorSupport_LoadResistance mLoadResistance;

		/// <summary>
		/// The argument is not checked for null. It is stored and passed to each of the twenty-five
		/// helper constructors exactly as given.
		/// </summary>
		public CIIsmPipingAnchorSupport(Bentley.Structural.Ism.Api_7_0.IIsmPipingAnchorSupport IIsmPipingAnchorSupport)
		{
			mIIsmPipingAnchorSupport = IIsmPipingAnchorSupport;

			// Every helper is constructed with the same reference as the field above, not with a
			// copy or with this wrapper.
			mRAxisTranslationDirection = new CIIsmPipingAnchorSupport_RAxisTranslationDirection(IIsmPipingAnchorSupport);

			mSAxisTranslationDirection = new CIIsmPipingAnchorSupport_SAxisTranslationDirection(IIsmPipingAnchorSupport);

			mTAxisTranslationDirection = new CIIsmPipingAnchorSupport_TAxisTranslationDirection(IIsmPipingAnchorSupport);

			mRAxisTranslationStiffness = new CIIsmPipingAnchorSupport_RAxisTranslationStiffness(IIsmPipingAnchorSupport);

			mSAxisTranslationStiffness = new CIIsmPipingAnchorSupport_SAxisTranslationStiffness(IIsmPipingAnchorSupport);

			mTAxisTranslationStiffness = new CIIsmPipingAnchorSupport_TAxisTranslationStiffness(IIsmPipingAnchorSupport);

			mRAxisRotationStiffness = new CIIsmPipingAnchorSupport_RAxisRotationStiffness(IIsmPipingAnchorSupport);

			mSAxisRotationStiffness = new CIIsmPipingAnchorSupport_SAxisRotationStiffness(IIsmPipingAnchorSupport);

			mTAxisRotationStiffness = new CIIsmPipingAnchorSupport_TAxisRotationStiffness(IIsmPipingAnchorSupport);

			mRAxisTranslationFixed = new CIIsmPipingAnchorSupport_RAxisTranslationFixed(IIsmPipingAnchorSupport);

			mSAxisTranslationFixed = new CIIsmPipingAnchorSupport_SAxisTranslationFixed(IIsmPipingAnchorSupport);

			mTAxisTranslationFixed = new CIIsmPipingAnchorSupport_TAxisTranslationFixed(IIsmPipingAnchorSupport);

			mRAxisRotationFixed = new CIIsmPipingAnchorSupport_RAxisRotationFixed(IIsmPipingAnchorSupport);

			mSAxisRotationFixed = new CIIsmPipingAnchorSupport_SAxisRotationFixed(IIsmPipingAnchorSupport);

			mTAxisRotationFixed = new CIIsmPipingAnchorSupport_TAxisRotationFixed(IIsmPipingAnchorSupport);

			mRAxisTranslationFullyFixed = new CIIsmPipingAnchorSupport_RAxisTranslationFullyFixed(IIsmPipingAnchorSupport);

			mSAxisTranslationFullyFixed = new CIIsmPipingAnchorSupport_SAxisTranslationFullyFixed(IIsmPipingAnchorSupport);

			mTAxisTranslationFullyFixed = new CIIsmPipingAnchorSupport_TAxisTranslationFullyFixed(IIsmPipingAnchorSupport);

			mRAxisRotationFullyFixed = new CIIsmPipingAnchorSupport_RAxisRotationFullyFixed(IIsmPipingAnchorSupport);

			mSAxisRotationFullyFixed = new CIIsmPipingAnchorSupport_SAxisRotationFullyFixed(IIsmPipingAnchorSupport);

			mTAxisRotationFullyFixed = new CIIsmPipingAnchorSupport_TAxisRotationFullyFixed(IIsmPipingAnchorSupport);

			mComponentWeight = new CIIsmPipingAnchorSupport_ComponentWeight(IIsmPipingAnchorSupport);

			mIsConnectedToGround = new CIIsmPipingAnchorSupport_IsConnectedToGround(IIsmPipingAnchorSupport);

			mPipeDiameter = new CIIsmPipingAnchorSupport_PipeDiameter(IIsmPipingAnchorSupport);

			mLoadResistance = new CIIsmPipingAnchorSupport_LoadResistance(IIsmPipingAnchorSupport);
		}

		/// <summary>
		/// Returns the stored helper rather than reading the underlying object. A read before or
		/// after any change gives back the same helper reference.
		/// </summary>
		public INullableIsmFixityDirection RAxisTranslationDirection
		{
			get
			{
				return mRAxisTranslationDirection;
			}
		}

		public INullableIsmFixityDirection SAxisTranslationDirection
		{
			get
			{
				return mSAxisTranslationDirection;
			}
		}

		public INullableIsmFixityDirection TAxisTranslationDirection
		{
			get
			{
				return mTAxisTranslationDirection;
			}
		}

		/// <summary>
		/// The effective directions are explicit interface members, so they are reachable only
		/// through an IIsmPipingAnchorSupport reference. Unlike the nullable direction properties
		/// above, they read the plain IsmFixityDirection value directly from the underlying object
		/// on each call.
		/// </summary>
		IsmFixityDirection IIsmPipingAnchorSupport.EffectiveRAxisTranslationDirection
		{
			get
			{
				return mIIsmPipingAnchorSupport.EffectiveRAxisTranslationDirection;
			}
		}

		IsmFixityDirection IIsmPipingAnchorSupport.EffectiveSAxisTranslationDirection
		{
			get
			{
				return mIIsmPipingAnchorSupport.EffectiveSAxisTranslationDirection;
			}
		}

		IsmFixityDirection IIsmPipingAnchorSupport.EffectiveTAxisTranslationDirection
		{
			get
			{
				return mIIsmPipingAnchorSupport.EffectiveTAxisTranslationDirection;
			}
		}

		/// <summary>
		/// The stiffness getters follow the direction getters' pattern: each returns its
		/// constructor-built helper typed as INullableDouble.
		/// </summary>
		public INullableDouble RAxisTranslationStiffness
		{
			get
			{
				return mRAxisTranslationStiffness;
			}
		}

		public INullableDouble SAxisTranslationStiffness
		{
			get
			{
				return mSAxisTranslationStiffness;
			}
		}

		public INullableDouble TAxisTranslationStiffness
		{
			get
			{
				return mTAxisTranslationStiffness;
			}
		}

		public INullableDouble RAxisRotationStiffness
		{
			get
			{
				return mRAxisRotationStiffness;
			}
		}

		public INullableDouble SAxisRotationStiffness
		{
			get
			{
				return mSAxisRotationStiffness;
			}
		}

		public INullableDouble TAxisRotationStiffness
		{
			get
			{
				return mTAxisRotationStiffness;
			}
		}

		/// <summary>
		/// Each Fixed getter returns its own helper. The S and T getters below differ only in which
		/// field they return.
		/// </summary>
		public INullableBool RAxisTranslationFixed
		{
			get
			{
				return mRAxisTranslationFixed;
			}
		}

		public INullableBool SAxisTranslationFixed
		{
			get
			{
				return mSAxisTranslationFixed;
			}
		}

		public INullableBool TAxisTranslationFixed
		{
			get
			{
				return mTAxisTranslationFixed;
			}
		}

		public INullableBool RAxisRotationFixed
		{
			get
			{
				return mRAxisRotationFixed;
			}
		}

		public INullableBool SAxisRotationFixed
		{
			get
			{
				return mSAxisRotationFixed;
			}
		}

		public INullableBool TAxisRotationFixed
		{
			get
			{
				return mTAxisRotationFixed;
			}
		}

		/// <summary>
		/// The FullyFixed getters return a different set of helpers from the Fixed getters, even
		/// for the same axis.
		/// </summary>
		public INullableBool RAxisTranslationFullyFixed
		{
			get
			{
				return mRAxisTranslationFullyFixed;
			}
		}

		public INullableBool SAxisTranslationFullyFixed
		{
			get
			{
				return mSAxisTranslationFullyFixed;
			}
		}

		public INullableBool TAxisTranslationFullyFixed
		{
			get
			{
				return mTAxisTranslationFullyFixed;
			}
		}

		public INullableBool RAxisRotationFullyFixed
		{
			get
			{
				return mRAxisRotationFullyFixed;
			}
		}

		public INullableBool SAxisRotationFullyFixed
		{
			get
			{
				return mSAxisRotationFullyFixed;
			}
		}

		public INullableBool TAxisRotationFullyFixed
		{
			get
			{
				return mTAxisRotationFullyFixed;
			}
		}

		/// <summary>
		/// Tag is forwarded in both directions with no caching. A read always reflects the current
		/// value on the underlying object.
		/// </summary>
		public string Tag
		{
			get
			{
				return mIIsmPipingAnchorSupport.Tag;
			}
			set
			{
				mIIsmPipingAnchorSupport.Tag = value;
			}
		}

		/// <summary>
		/// AttachmentId is forwarded the same way as Tag.
		/// </summary>
		public string AttachmentId
		{
			get
			{
				return mIIsmPipingAnchorSupport.AttachmentId;
			}
			set
			{
				mIIsmPipingAnchorSupport.AttachmentId = value;
			}
		}

		public INullableDouble ComponentWeight
		{
			get
			{
				return mComponentWeight;
			}
		}

		public INullableBool IsConnectedToGround
		{
			get
			{
				return mIsConnectedToGround;
			}
		}

		/// <summary>
		/// The getter reads the underlying StartPoint twice, once for the null test and once to
		/// wrap it. Each non-null read allocates a new CIIsmPoint3D, so two reads never return the
		/// same wrapper reference. The setter unwraps the given point with GetInterface before
		/// assigning it.
		/// </summary>
		IIsmPoint3D IIsmPipingSupport.StartPoint
		{
			get
			{
				if (mIIsmPipingAnchorSupport.StartPoint == null)
				{
					return null;
				}
				return new CIIsmPoint3D(mIIsmPipingAnchorSupport.StartPoint);
			}
			set
			{
				mIIsmPipingAnchorSupport.StartPoint = value.GetInterface();
			}
		}

		/// <summary>
		/// EndPoint mirrors StartPoint in both directions.
		/// </summary>
		IIsmPoint3D IIsmPipingSupport.EndPoint
		{
			get
			{
				if (mIIsmPipingAnchorSupport.EndPoint == null)
				{
					return null;
				}
				return new CIIsmPoint3D(mIIsmPipingAnchorSupport.EndPoint);
			}
			set
			{
				mIIsmPipingAnchorSupport.EndPoint = value.GetInterface();
			}
		}

		/// <summary>
		/// The null test here is written positively but has the same effect as the point getters. A
		/// null list gives null; otherwise a new list wrapper is built on every call. No setter is
		/// exposed.
		/// </summary>
		IList_IIsmNode_ IIsmPipingSupport.NodesInOrder
		{
			get
			{
				if (mIIsmPipingAnchorSupport.NodesInOrder != null)
				{
					return new CIList_IIsmNode_(mIIsmPipingAnchorSupport.NodesInOrder);
				}
				return null;
			}
		}

		public INullableDouble PipeDiameter
		{
			get
			{
				return mPipeDiameter;
			}
		}

		/// <summary>
		/// The three axis vectors are read-only here. Among the members shown, R and S can be
		/// written only together, through SetRAxisSAxis.
		/// </summary>
		IIsmPoint3D IIsmPipingSupport.RAxis
		{
			get
			{
				if (mIIsmPipingAnchorSupport.RAxis == null)
				{
					return null;
				}
				return new CIIsmPoint3D(mIIsmPipingAnchorSupport.RAxis);
			}
		}

		IIsmPoint3D IIsmPipingSupport.SAxis
		{
			get
			{
				if (mIIsmPipingAnchorSupport.SAxis == null)
				{
					return null;
				}
				return new CIIsmPoint3D(mIIsmPipingAnchorSupport.SAxis);
			}
		}

		IIsmPoint3D IIsmPipingSupport.TAxis
		{
			get
			{
				if (mIIsmPipingAnchorSupport.TAxis == null)
				{
					return null;
				}
				return new CIIsmPoint3D(mIIsmPipingAnchorSupport.TAxis);
			}
		}

		/// <summary>
		/// PipingLine is wrapped on read when non-null and unwrapped with GetInterface on write,
		/// following the point properties' pattern.
		/// </summary>
		IIsmPipingLine IIsmPipingMember.PipingLine
		{
			get
			{
				if (mIIsmPipingAnchorSupport.PipingLine == null)
				{
					return null;
				}
				return new CIIsmPipingLine(mIIsmPipingAnchorSupport.PipingLine);
			}
			set
			{
				mIIsmPipingAnchorSupport.PipingLine = value.GetInterface();
			}
		}

		/// <summary>
		/// Material wraps its result in CIIsmPipingMemberMaterial and unwraps on assignment, in the
		/// same way as PipingLine.
		/// </summary>
		IIsmPipingMemberMaterial IIsmPipingMember.Material
		{
			get
			{
				if (mIIsmPipingAnchorSupport.Material == null)
				{
					return null;
				}
				return new CIIsmPipingMemberMaterial(mIIsmPipingAnchorSupport.Material);
			}
			set
			{
				mIIsmPipingAnchorSupport.Material = value.GetInterface();
			}
		}

		/// <summary>
		/// The member-level lists (nodes, connected members, loads) all return null for a null
		/// underlying list and otherwise a fresh wrapper per call.
		/// </summary>
		IList_IIsmNode_ IIsmMember.Nodes
		{
			get
			{
				if (mIIsmPipingAnchorSupport.Nodes != null)
				{
					return new CIList_IIsmNode_(mIIsmPipingAnchorSupport.Nodes);
				}
				return null;
			}
		}

		IList_IIsmMember_ IIsmMember.NodeConnectedMembers
		{
			get
			{
				if (mIIsmPipingAnchorSupport.NodeConnectedMembers != null)
				{
					return new CIList_IIsmMember_(mIIsmPipingAnchorSupport.NodeConnectedMembers);
				}
				return null;
			}
		}

		IList_IIsmMemberLoad_ IIsmMember.Loads
		{
			get
			{
				if (mIIsmPipingAnchorSupport.Loads != null)
				{
					return new CIList_IIsmMemberLoad_(mIIsmPipingAnchorSupport.Loads);
				}
				return null;
			}
		}

		/// <summary>
		/// Like the other nullable properties, LoadResistance comes from its stored helper, not
		/// from the underlying object.
		/// </summary>
		public INullableIsmLoadResistance LoadResistance
		{
			get
			{
				return mLoadResistance;
			}
		}

		/// <summary>
		/// Story wraps on read, returning null when there is none, and unwraps the given story with
		/// GetInterface on write.
		/// </summary>
		IIsmStory IIsmMember.Story
		{
			get
			{
				if (mIIsmPipingAnchorSupport.Story == null)
				{
					return null;
				}
				return new CIIsmStory(mIIsmPipingAnchorSupport.Story);
			}
			set
			{
				mIIsmPipingAnchorSupport.Story = value.GetInterface();
			}
		}

		/// <summary>
		/// Id, ShortId and IsValid are read-only and forwarded with no conversion, since they are
		/// plain strings and booleans.
		/// </summary>
		public string Id
		{
			get
			{
				return mIIsmPipingAnchorSupport.Id;
			}
		}

		public string ShortId
		{
			get
			{
				return mIIsmPipingAnchorSupport.ShortId;
			}
		}

		public bool IsValid
		{
			get
			{
				return mIIsmPipingAnchorSupport.IsValid;
			}
		}

		/// <summary>
		/// Model has no setter, so the owning model can only be read through this wrapper.
		/// </summary>
		IIsmModel IIsmObject.Model
		{
			get
			{
				if (mIIsmPipingAnchorSupport.Model == null)
				{
					return null;
				}
				return new CIIsmModel(mIIsmPipingAnchorSupport.Model);
			}
		}

		/// <summary>
		/// The object type comes straight from the underlying object; it is not fixed by this
		/// class.
		/// </summary>
		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				return mIIsmPipingAnchorSupport.IsmType;
			}
		}

		/// <summary>
		/// Name is forwarded in both directions like Tag.
		/// </summary>
		public string Name
		{
			get
			{
				return mIIsmPipingAnchorSupport.Name;
			}
			set
			{
				mIIsmPipingAnchorSupport.Name = value;
			}
		}

		public bool IsSubObject
		{
			get
			{
				return mIIsmPipingAnchorSupport.IsSubObject;
			}
		}

		/// <summary>
		/// The shadow object is always wrapped as the general CIIsmObject, whatever its concrete
		/// type. Callers get only IIsmObject members from it.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if (mIIsmPipingAnchorSupport.ShadowObject == null)
				{
					return null;
				}
				return new CIIsmObject(mIIsmPipingAnchorSupport.ShadowObject);
			}
		}

		/// <summary>
		/// The sub-structure list follows the same null-or-new-wrapper pattern as the member lists.
		/// </summary>
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if (mIIsmPipingAnchorSupport.AssignedToSubStructures != null)
				{
					return new CIList_IIsmSubStructure_(mIIsmPipingAnchorSupport.AssignedToSubStructures);
				}
				return null;
			}
		}

		/// <summary>
		/// This public overload returns the underlying object typed as the anchor-support
		/// interface. The explicit overloads at the end of the class return the same reference
		/// typed as each base interface.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_7_0.IIsmPipingAnchorSupport GetInterface()
		{
			return mIIsmPipingAnchorSupport;
		}

		/// <summary>
		/// Both axis points are unwrapped before the call, and the underlying object receives them
		/// together in one call.
		/// </summary>
		void IIsmPipingSupport.SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis)
		{
			mIIsmPipingAnchorSupport.SetRAxisSAxis(rAxis.GetInterface(), sAxis.GetInterface());
		}

		/// <summary>
		/// The tolerance is passed through unchanged. The boolean result comes directly from the
		/// underlying call.
		/// </summary>
		bool IIsmPipingSupport.CopyShadowId(double tolerance)
		{
			return mIIsmPipingAnchorSupport.CopyShadowId(tolerance);
		}

		/// <summary>
		/// The other member is unwrapped to its underlying interface, so the comparison runs
		/// entirely on underlying objects.
		/// </summary>
		bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
		{
			return mIIsmPipingAnchorSupport.IsNodeConnectedTo(member.GetInterface());
		}

		bool IIsmMember.TouchesStory(IIsmStory story)
		{
			return mIIsmPipingAnchorSupport.TouchesStory(story.GetInterface());
		}

		bool IIsmMember.TouchesOrOnStory(IIsmStory story)
		{
			return mIIsmPipingAnchorSupport.TouchesOrOnStory(story.GetInterface());
		}

		/// <summary>
		/// The returned list is wrapped without a null test, unlike the list properties above. Each
		/// call builds a new list wrapper.
		/// </summary>
		IList_IIsmStory_ IIsmMember.StoriesTouched()
		{
			return new CIList_IIsmStory_(mIIsmPipingAnchorSupport.StoriesTouched());
		}

		IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
		{
			return new CIList_IIsmStory_(mIIsmPipingAnchorSupport.StoriesTouchedOrOn());
		}

		/// <summary>
		/// Removal is delegated as is; this wrapper keeps its reference and helpers afterwards.
		/// </summary>
		void IIsmObject.RemoveFromModel()
		{
			mIIsmPipingAnchorSupport.RemoveFromModel();
		}

		/// <summary>
		/// longTag is passed through; this class does not shape the tag text.
		/// </summary>
		string IIsmObject.ErrorReportingTag(bool longTag)
		{
			return mIIsmPipingAnchorSupport.ErrorReportingTag(longTag);
		}

		bool IIsmObject.CopyShadowProperty(string propertyName)
		{
			return mIIsmPipingAnchorSupport.CopyShadowProperty(propertyName);
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return mIIsmPipingAnchorSupport.CopyAllShadowProperties();
		}

		bool IIsmObject.SupportsCommand(string command)
		{
			return mIIsmPipingAnchorSupport.SupportsCommand(command);
		}

		/// <summary>
		/// Only the parameter array is unwrapped. The command's result is returned as the raw
		/// object from the underlying call and is not converted to any wrapper type.
		/// </summary>
		object IIsmObject.Command(string command, Object_Array parameters)
		{
			return mIIsmPipingAnchorSupport.Command(command, parameters.GetInterface());
		}

		/// <summary>
		/// The other object is unwrapped, so equivalence and differences are judged between
		/// underlying objects, not between wrappers.
		/// </summary>
		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			return mIIsmPipingAnchorSupport.EquivalentTo(otherObject.GetInterface());
		}

		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return mIIsmPipingAnchorSupport.DifferencesFrom(otherObject.GetInterface());
		}

		/// <summary>
		/// The explicit cast makes the unwrapped skip list usable as IEnumerable&lt;string&gt;. A
		/// value of any other type would fail the cast at run time. The returned error list is
		/// wrapped without a null test.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
		{
			return new CIList_IIsmStandardsError_(mIIsmPipingAnchorSupport.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
		}

		/// <summary>
		/// Assigning to and removing from a sub-structure both unwrap the sub-structure before
		/// delegating.
		/// </summary>
		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmPipingAnchorSupport.AssignToSubStructure(subStructure.GetInterface());
		}

		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmPipingAnchorSupport.RemoveFromSubStructure(subStructure.GetInterface());
		}

		/// <summary>
		/// Property values are returned as raw objects from the underlying call and are never
		/// wrapped, unlike the typed properties of this class.
		/// </summary>
		object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			return mIIsmPipingAnchorSupport.GetProperty(propertyName);
		}

		/// <summary>
		/// The default value is handed to the underlying call as given, and its result is returned
		/// unconverted.
		/// </summary>
		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			return mIIsmPipingAnchorSupport.GetPropertyOrDefault(propertyName, defaultValue);
		}

		/// <summary>
		/// The value is passed through without unwrapping, so callers must supply values the
		/// underlying object accepts.
		/// </summary>
		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			mIIsmPipingAnchorSupport.SetProperty(propertyName, value);
		}

		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return mIIsmPipingAnchorSupport.IsPropertySupported(propertyName);
		}

		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return mIIsmPipingAnchorSupport.IsPropertyDefined(propertyName);
		}

		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			mIIsmPipingAnchorSupport.ClearProperty(propertyName);
		}

		/// <summary>
		/// Storing the result in a local means the underlying lookup runs only once. The typed
		/// getters above read their underlying property twice.
		/// </summary>
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo iIsmPropertyInfo = mIIsmPipingAnchorSupport.GetPropertyInfo(propertyName);
			if (iIsmPropertyInfo == null)
			{
				return null;
			}
			return new CIIsmPropertyInfo(iIsmPropertyInfo);
		}

		/// <summary>
		/// The property-name lists are wrapped without a null test, each in a new CIList_string_
		/// per call.
		/// </summary>
		IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			return new CIList_string_(mIIsmPipingAnchorSupport.SupportedProperties());
		}

		IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CIList_string_(mIIsmPipingAnchorSupport.DefinedProperties());
		}

		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return mIIsmPipingAnchorSupport.GetUserValueString(propertyName);
		}

		/// <summary>
		/// User value strings and custom properties pass their string arguments through untouched
		/// in both directions.
		/// </summary>
		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			mIIsmPipingAnchorSupport.SetUserValueString(propertyName, userValue);
		}

		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return mIIsmPipingAnchorSupport.GetCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			mIIsmPipingAnchorSupport.SetCustomProperty(propertyName, value);
		}

		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			mIIsmPipingAnchorSupport.ClearCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			mIIsmPipingAnchorSupport.ClearAllCustomProperties();
		}

		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CIList_string_(mIIsmPipingAnchorSupport.DefinedCustomProperties());
		}

		/// <summary>
		/// The keep list is unwrapped to its underlying form before the underlying object clears
		/// everything not in it.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
		{
			mIIsmPipingAnchorSupport.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}

		/// <summary>
		/// These explicit overloads let code holding this object through any base interface reach
		/// the single underlying reference, each time typed as that base interface.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport IIsmPipingSupport.GetInterface()
		{
			return mIIsmPipingAnchorSupport;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface()
		{
			return mIIsmPipingAnchorSupport;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface()
		{
			return mIIsmPipingAnchorSupport;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmPipingAnchorSupport;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmPipingAnchorSupport;
		}

		/// <summary>
		/// Returns the underlying object typed only as object, so callers must cast it to reach its
		/// members.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmPipingAnchorSupport;
		}
	}
}
