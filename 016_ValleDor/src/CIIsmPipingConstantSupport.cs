/*
 * Wraps one constant piping support object from the ISM Api_7_0 layer so that it can be used
 * through this assembly's own interfaces (IIsmPipingConstantSupport and the support, member,
 * object and property-holder interfaces below it). Every member reads or writes the single stored
 * API object; no other state is kept. Nullable numeric, boolean and enum properties are served by
 * helper objects built once in the constructor, which the getters then return. Plain string and
 * boolean properties pass straight through. Object-valued properties wrap whatever the API returns
 * in a new wrapper on each read, and setters and method arguments are turned back into API objects
 * with GetInterface before they are forwarded.
 */
using System;

//Generated file begins here.
namespace ValleDor
{
	/// <summary>
	/// ComVisible(false) keeps this class out of COM type exposure even when the assembly is
	/// registered for COM.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmPipingConstantSupport : ITypeCast, IIsmPipingConstantSupport, IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
	{
		/// <summary>
		/// The wrapped API object that every property and method forwards to; it is assigned only
		/// in the constructor.
		/// </summary>
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport mIIsmPipingConstantSupport;

		/// <summary>
		/// Helpers behind the nullable-valued properties; each is built from the same API object in
		/// the constructor, and the matching getter returns that one instance on every call.
		/// </summary>
		private CIIsmPipingConstantSupport_DesignMethod mDesignMethod;
		private CIIsmPipingConstantSupport_MaximumVerticalTravelRange mMaximumVerticalTravelRange;
		private CIIsmPipingConstantSupport_MovementDistance mMovementDistance;
		private CIIsmPipingConstantSupport_Load mLoad;
		private CIIsmPipingConstantSupport_SpringType mSpringType;
		private CIIsmPipingConstantSupport_IsDesigned mIsDesigned;
		private CIIsmPipingConstantSupport_HangerCount mHangerCount;
		private CIIsmPipingConstantSupport_ComponentWeight mComponentWeight;
		private CIIsmPipingConstantSupport_IsConnectedToGround mIsConnectedToGround;
		private CIIsmPipingConstantSupport_PipeDiameter mPipeDiameter;
		private CIIsmPipingConstantSupport_LoadResistance mLoadResistance;

		/// <summary>
		/// The constructor does not check the argument for null; the same reference is stored in
		/// the field and handed to each of the eleven helper constructors.
		/// </summary>
		public CIIsmPipingConstantSupport(Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport IIsmPipingConstantSupport) 
		{
			this.mIIsmPipingConstantSupport = IIsmPipingConstantSupport;
			this.mDesignMethod = new CIIsmPipingConstantSupport_DesignMethod(IIsmPipingConstantSupport);
			this.mMaximumVerticalTravelRange = new CIIsmPipingConstantSupport_MaximumVerticalTravelRange(IIsmPipingConstantSupport);
			this.mMovementDistance = new CIIsmPipingConstantSupport_MovementDistance(IIsmPipingConstantSupport);
			this.mLoad = new CIIsmPipingConstantSupport_Load(IIsmPipingConstantSupport);
			this.mSpringType = new CIIsmPipingConstantSupport_SpringType(IIsmPipingConstantSupport);
			this.mIsDesigned = new CIIsmPipingConstantSupport_IsDesigned(IIsmPipingConstantSupport);
			this.mHangerCount = new CIIsmPipingConstantSupport_HangerCount(IIsmPipingConstantSupport);
			this.mComponentWeight = new CIIsmPipingConstantSupport_ComponentWeight(IIsmPipingConstantSupport);
			this.mIsConnectedToGround = new CIIsmPipingConstantSupport_IsConnectedToGround(IIsmPipingConstantSupport);
			this.mPipeDiameter = new CIIsmPipingConstantSupport_PipeDiameter(IIsmPipingConstantSupport);
			this.mLoadResistance = new CIIsmPipingConstantSupport_LoadResistance(IIsmPipingConstantSupport);
		}

		/// <summary>
		/// Returns the cached helper rather than a value; there is no setter, so callers reach the
		/// design method only through the returned INullableIsmPipingSpringSupportDesignMethod
		/// object.
		/// </summary>
		public INullableIsmPipingSpringSupportDesignMethod DesignMethod
		{
			get
			{
				return this.mDesignMethod;
			}

		}

		/// <summary>
		/// MaximumVerticalTravelRange, MovementDistance and Load follow the same pattern: one
		/// cached CalteRio.INullableDouble helper per property, created in the constructor.
		/// </summary>
		public CalteRio.INullableDouble MaximumVerticalTravelRange
		{
			get
			{
				return this.mMaximumVerticalTravelRange;
			}

		}

		public CalteRio.INullableDouble MovementDistance
		{
			get
			{
				return this.mMovementDistance;
			}

		}

		public CalteRio.INullableDouble Load
		{
			get
			{
				return this.mLoad;
			}

		}

		/// <summary>
		/// Forwarded in both directions with no conversion, so whatever the API accepts or returns
		/// for the catalog name, including null, passes through unchanged.
		/// </summary>
		public System.String CatalogName
		{
			get
			{
				return this.mIIsmPipingConstantSupport.CatalogName;
			}
			set
			{
				this.mIIsmPipingConstantSupport.CatalogName=  value;
			}
		}
		public INullableIsmPipingSupportHangerType SpringType
		{
			get
			{
				return this.mSpringType;
			}

		}

		public CalteRio.INullableBool IsDesigned
		{
			get
			{
				return this.mIsDesigned;
			}

		}

		public CalteRio.INullableInt HangerCount
		{
			get
			{
				return this.mHangerCount;
			}

		}

		/// <summary>
		/// The cast selects the Tag declared on the API's IIsmPipingSupport interface; AttachmentId
		/// below is forwarded the same way.
		/// </summary>
		public System.String Tag
		{
			get
			{
				return  ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).Tag;
			}
			set
			{
				 ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).Tag=  value;
			}
		}
		public System.String AttachmentId
		{
			get
			{
				return  ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).AttachmentId;
			}
			set
			{
				 ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).AttachmentId=  value;
			}
		}
		public CalteRio.INullableDouble ComponentWeight
		{
			get
			{
				return this.mComponentWeight;
			}

		}

		public CalteRio.INullableBool IsConnectedToGround
		{
			get
			{
				return this.mIsConnectedToGround;
			}

		}

		/// <summary>
		/// Explicit implementation, so it is reachable only through an IIsmPipingSupport reference.
		/// The getter reads the API StartPoint twice, once for the null test and once to wrap it,
		/// and every read yields a new CIIsmPoint3D, so two reads are never the same wrapper
		/// instance.
		/// </summary>
		IIsmPoint3D IIsmPipingSupport.StartPoint
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).StartPoint==  null)
					return null;
				return new CIIsmPoint3D( ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).StartPoint);

			}
			// GetInterface is called on value, so value must not be null here; the setter gives no
			// way to clear the point.
			set
			{
				 ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).StartPoint=  value.GetInterface();
			}
		}
		/// <summary>
		/// Same read-twice, wrap-on-read and unwrap-on-write pattern as StartPoint, applied to
		/// EndPoint.
		/// </summary>
		IIsmPoint3D IIsmPipingSupport.EndPoint
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).EndPoint==  null)
					return null;
				return new CIIsmPoint3D( ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).EndPoint);

			}
			set
			{
				 ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).EndPoint=  value.GetInterface();
			}
		}
		/// <summary>
		/// Read-only; the API node list is wrapped in a new CIList_IIsmNode_ on each read, or null
		/// is returned when the API returns null.
		/// </summary>
		IList_IIsmNode_ IIsmPipingSupport.NodesInOrder
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).NodesInOrder==  null)
					return null;
				return new CIList_IIsmNode_( ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).NodesInOrder);

			}

		}

		public CalteRio.INullableDouble PipeDiameter
		{
			get
			{
				return this.mPipeDiameter;
			}

		}

		/// <summary>
		/// RAxis, SAxis and TAxis have only getters here; the R and S axes are changed together
		/// through SetRAxisSAxis further down.
		/// </summary>
		IIsmPoint3D IIsmPipingSupport.RAxis
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).RAxis==  null)
					return null;
				return new CIIsmPoint3D( ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).RAxis);

			}

		}

		IIsmPoint3D IIsmPipingSupport.SAxis
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).SAxis==  null)
					return null;
				return new CIIsmPoint3D( ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).SAxis);

			}

		}

		IIsmPoint3D IIsmPipingSupport.TAxis
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).TAxis==  null)
					return null;
				return new CIIsmPoint3D( ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).TAxis);

			}

		}

		/// <summary>
		/// PipingLine goes through the API's IIsmPipingMember interface; a non-null value is
		/// required on set because it is unwrapped with GetInterface.
		/// </summary>
		IIsmPipingLine IIsmPipingMember.PipingLine
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)this.mIIsmPipingConstantSupport).PipingLine==  null)
					return null;
				return new CIIsmPipingLine( ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)this.mIIsmPipingConstantSupport).PipingLine);

			}
			set
			{
				 ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)this.mIIsmPipingConstantSupport).PipingLine=  value.GetInterface();
			}
		}
		/// <summary>
		/// Material is wrapped as CIIsmPipingMemberMaterial on read and unwrapped on write, with
		/// the same null handling as PipingLine.
		/// </summary>
		IIsmPipingMemberMaterial IIsmPipingMember.Material
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)this.mIIsmPipingConstantSupport).Material==  null)
					return null;
				return new CIIsmPipingMemberMaterial( ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)this.mIIsmPipingConstantSupport).Material);

			}
			set
			{
				 ((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)this.mIIsmPipingConstantSupport).Material=  value.GetInterface();
			}
		}
		/// <summary>
		/// Nodes, NodeConnectedMembers and Loads come from the API's IIsmMember interface; each
		/// read wraps the returned list in a new list wrapper of the matching element type.
		/// </summary>
		IList_IIsmNode_ IIsmMember.Nodes
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).Nodes==  null)
					return null;
				return new CIList_IIsmNode_( ((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).Nodes);

			}

		}

		IList_IIsmMember_ IIsmMember.NodeConnectedMembers
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).NodeConnectedMembers==  null)
					return null;
				return new CIList_IIsmMember_( ((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).NodeConnectedMembers);

			}

		}

		IList_IIsmMemberLoad_ IIsmMember.Loads
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).Loads==  null)
					return null;
				return new CIList_IIsmMemberLoad_( ((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).Loads);

			}

		}

		/// <summary>
		/// LoadResistance is served by its cached helper like the other nullable properties.
		/// </summary>
		public INullableIsmLoadResistance LoadResistance
		{
			get
			{
				return this.mLoadResistance;
			}

		}

		/// <summary>
		/// Story is wrapped as CIIsmStory on read; on write, value must be non-null because
		/// GetInterface is called on it.
		/// </summary>
		IIsmStory IIsmMember.Story
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).Story==  null)
					return null;
				return new CIIsmStory( ((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).Story);

			}
			set
			{
				 ((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).Story=  value.GetInterface();
			}
		}
		/// <summary>
		/// Id and ShortId are read-only strings taken directly from the API object.
		/// </summary>
		public System.String Id
		{
			get
			{
				return this.mIIsmPipingConstantSupport.Id;
			}

		}

		public System.String ShortId
		{
			get
			{
				return this.mIIsmPipingConstantSupport.ShortId;
			}

		}

		/// <summary>
		/// IsValid is read from the API on every call rather than cached.
		/// </summary>
		public System.Boolean IsValid
		{
			get
			{
				return this.mIIsmPipingConstantSupport.IsValid;
			}

		}

		/// <summary>
		/// A new CIIsmModel is created on each read when the API reports a model.
		/// </summary>
		IIsmModel IIsmObject.Model
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingConstantSupport).Model==  null)
					return null;
				return new CIIsmModel( ((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingConstantSupport).Model);

			}

		}

		/// <summary>
		/// The object-type value is returned as the API gives it, with no wrapper.
		/// </summary>
		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingConstantSupport).IsmType;
			}

		}

		public System.String Name
		{
			get
			{
				return  ((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingConstantSupport).Name;
			}
			set
			{
				 ((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingConstantSupport).Name=  value;
			}
		}
		public System.Boolean IsSubObject
		{
			get
			{
				return this.mIIsmPipingConstantSupport.IsSubObject;
			}

		}

		/// <summary>
		/// The shadow object is wrapped as a plain CIIsmObject, so callers see only IIsmObject
		/// members even when the API object behind it has a more specific type.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingConstantSupport).ShadowObject==  null)
					return null;
				return new CIIsmObject( ((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingConstantSupport).ShadowObject);

			}

		}

		/// <summary>
		/// Sub-structure assignments are read-only here; they change through AssignToSubStructure
		/// and RemoveFromSubStructure.
		/// </summary>
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingConstantSupport).AssignedToSubStructures==  null)
					return null;
				return new CIList_IIsmSubStructure_( ((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingConstantSupport).AssignedToSubStructures);

			}

		}

		/// <summary>
		/// Returns the stored API object typed as the constant-support interface; the explicit
		/// GetInterface members at the end return the same reference typed as each base interface.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_7_0.IIsmPipingConstantSupport GetInterface()
		{
			return mIIsmPipingConstantSupport;
		}
		/// <summary>
		/// Both points are unwrapped before the call, so neither may be null; the API receives the
		/// R and S axes in one call.
		/// </summary>
		void IIsmPipingSupport.SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis)
		{
			 ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)mIIsmPipingConstantSupport).SetRAxisSAxis(  rAxis.GetInterface()
		, sAxis.GetInterface());

		}

		/// <summary>
		/// The tolerance is forwarded unchanged, and the API's boolean result is returned as is.
		/// </summary>
		Boolean IIsmPipingSupport.CopyShadowId(double tolerance)
		{
			return  ((Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport)this.mIIsmPipingConstantSupport).CopyShadowId(   tolerance);
		}
		/// <summary>
		/// The member argument is unwrapped with GetInterface, so the comparison runs on API
		/// objects and a null argument cannot be passed through.
		/// </summary>
		Boolean IIsmMember.IsNodeConnectedTo(IIsmMember member)
		{
			return  ((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).IsNodeConnectedTo(     member.GetInterface());
		}
		/// <summary>
		/// TouchesStory and TouchesOrOnStory both unwrap the story argument and return the API's
		/// answer directly.
		/// </summary>
		Boolean IIsmMember.TouchesStory(IIsmStory story)
		{
			return  ((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).TouchesStory(     story.GetInterface());
		}
		Boolean IIsmMember.TouchesOrOnStory(IIsmStory story)
		{
			return  ((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).TouchesOrOnStory(     story.GetInterface());
		}
		/// <summary>
		/// Unlike the property getters, the API result is not tested for null before it is wrapped
		/// in CIList_IIsmStory_.
		/// </summary>
		IList_IIsmStory_ IIsmMember.StoriesTouched()
		{
			return new CIList_IIsmStory_( ((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).StoriesTouched());
		}
		IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
		{
			return new CIList_IIsmStory_( ((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingConstantSupport).StoriesTouchedOrOn());
		}
		/// <summary>
		/// Forwards the removal; this wrapper keeps its reference to the API object afterwards.
		/// </summary>
		void IIsmObject.RemoveFromModel()
		{
			 this.mIIsmPipingConstantSupport.RemoveFromModel();
		}
		/// <summary>
		/// ErrorReportingTag, CopyShadowProperty, CopyAllShadowProperties and SupportsCommand are
		/// called on the stored API object without a cast and return its results unchanged.
		/// </summary>
		System.String IIsmObject.ErrorReportingTag(System.Boolean longTag)
		{
			return  this.mIIsmPipingConstantSupport.ErrorReportingTag(     longTag);
		}
		System.Boolean IIsmObject.CopyShadowProperty(System.String propertyName)
		{
			return  this.mIIsmPipingConstantSupport.CopyShadowProperty(     propertyName);
		}
		System.Boolean IIsmObject.CopyAllShadowProperties()
		{
			return  this.mIIsmPipingConstantSupport.CopyAllShadowProperties();
		}
		System.Boolean IIsmObject.SupportsCommand(System.String command)
		{
			return  this.mIIsmPipingConstantSupport.SupportsCommand(     command);
		}
		/// <summary>
		/// Only the parameter array is unwrapped; the returned object reaches the caller as the API
		/// produced it, without a wrapper.
		/// </summary>
		System.Object IIsmObject.Command(System.String command, CalteRio.Object_Array parameters)
		{
			return  this.mIIsmPipingConstantSupport.Command(     command, parameters.GetInterface());
		}
		/// <summary>
		/// Equivalence and difference checks compare the two API objects, so the result depends
		/// only on the API objects, not on which wrapper instances are used.
		/// </summary>
		System.Boolean IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			return  this.mIIsmPipingConstantSupport.EquivalentTo(     otherObject.GetInterface());
		}
		System.String IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return  this.mIIsmPipingConstantSupport.DifferencesFrom(     otherObject.GetInterface());
		}
		/// <summary>
		/// The skip list is unwrapped for the API call and the resulting error list is wrapped in a
		/// new CIList_IIsmStandardsError_, with no null test.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(CalteRio.IEnumerable_string_ skipChecks)
		{
			return new CIList_IIsmStandardsError_( this.mIIsmPipingConstantSupport.StandardsCheck(     skipChecks.GetInterface()));
		}
		/// <summary>
		/// AssignToSubStructure and RemoveFromSubStructure unwrap the sub-structure argument, so it
		/// must not be null.
		/// </summary>
		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			 this.mIIsmPipingConstantSupport.AssignToSubStructure(     subStructure.GetInterface());
		}
		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			 this.mIIsmPipingConstantSupport.RemoveFromSubStructure(     subStructure.GetInterface());
		}
		/// <summary>
		/// Property values come back as raw objects without a wrapper; GetPropertyOrDefault passes
		/// the caller's default straight to the API.
		/// </summary>
		System.Object IIsmPropertyHolder.GetProperty(System.String propertyName)
		{
			return  ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).GetProperty(     propertyName);
		}
		System.Object IIsmPropertyHolder.GetPropertyOrDefault(System.String propertyName, System.Object defaultValue)
		{
			return  ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).GetPropertyOrDefault(     propertyName, defaultValue);
		}
		/// <summary>
		/// SetProperty, IsPropertySupported, IsPropertyDefined and ClearProperty forward the
		/// property name, and any value, untouched.
		/// </summary>
		void IIsmPropertyHolder.SetProperty(System.String propertyName, System.Object value)
		{
			 ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).SetProperty(     propertyName, value);
		}
		System.Boolean IIsmPropertyHolder.IsPropertySupported(System.String propertyName)
		{
			return  ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).IsPropertySupported( 
		    propertyName);
		}
		System.Boolean IIsmPropertyHolder.IsPropertyDefined(System.String propertyName)
		{
			return  ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).IsPropertyDefined(    propertyName);
		}
		void IIsmPropertyHolder.ClearProperty(System.String propertyName)
		{
			 ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).ClearProperty(    propertyName);
		}
		/// <summary>
		/// The API result is held in a local, so GetPropertyInfo is called once, unlike the
		/// property getters above, which read the API twice; null stays null, and any other result
		/// is wrapped in CIIsmPropertyInfo.
		/// </summary>
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(System.String propertyName)
		{
			Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo info = ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).GetPropertyInfo(propertyName);
			if (info == null)
				return null;
			return new CIIsmPropertyInfo(info);
		}
		/// <summary>
		/// Each call wraps the API's name list in a new CalteRio.CIList_string_ without a null
		/// test; DefinedProperties and DefinedCustomProperties below work the same way.
		/// </summary>
		CalteRio.IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			return new CalteRio.CIList_string_( ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).SupportedProperties());
		}
		CalteRio.IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CalteRio.CIList_string_( ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).DefinedProperties());
		}
		/// <summary>
		/// User value strings and custom properties are plain strings, so the get and set calls
		/// forward them with no conversion.
		/// </summary>
		System.String IIsmPropertyHolder.GetUserValueString(System.String propertyName)
		{
			return  ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).GetUserValueString(     propertyName);
		}
		void IIsmPropertyHolder.SetUserValueString(System.String propertyName, System.String userValue)
		{
			 ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).SetUserValueString(     propertyName, userValue);
		}
		System.String IIsmPropertyHolder.GetCustomProperty(System.String propertyName)
		{
			return  ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).GetCustomProperty(     propertyName);
		}
		void IIsmPropertyHolder.SetCustomProperty(System.String propertyName, System.String value)
		{
			 ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).SetCustomProperty(     propertyName, value);
		}
		void IIsmPropertyHolder.ClearCustomProperty(System.String propertyName)
		{
			 ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).ClearCustomProperty(     propertyName);
		}
		/// <summary>
		/// This call reaches the API object through its constant-support interface directly rather
		/// than through the property-holder cast used by its neighbours.
		/// </summary>
		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			 this.mIIsmPipingConstantSupport.ClearAllCustomProperties();
		}
		CalteRio.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CalteRio.CIList_string_( ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).DefinedCustomProperties());
		}
		/// <summary>
		/// The keep list is unwrapped with GetInterface, so it must not be null; custom properties
		/// whose names are not in it are handed to the API to clear.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(CalteRio.IList_string_ propertiesToKeep)
		{
			 ((Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder)this.mIIsmPipingConstantSupport).ClearCustomPropertiesExcept(  propertiesToKeep.GetInterface());
		}
		/// <summary>
		/// Each base interface has its own explicit GetInterface; all of them return the one stored
		/// API object typed to match that interface.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport IIsmPipingSupport.GetInterface()
		{
			return this.mIIsmPipingConstantSupport;
		}
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface()
		{
			return this.mIIsmPipingConstantSupport;
		}
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface()
		{
			return this.mIIsmPipingConstantSupport;
		}
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface()
		{
			return this.mIIsmPipingConstantSupport;
		}
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return this.mIIsmPipingConstantSupport;
		}
		/// <summary>
		/// Returns the same stored API object as GetInterface, typed only as object, for callers
		/// that do not reference the API interfaces.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public System.Object GetOriginalObject()
		{
		   return mIIsmPipingConstantSupport;
		}
	}
}
//Generated file ends here.
