/*
 * Wraps a Bentley ISM API piping tie-link support object behind the program's own interfaces, and
 * hands every property read, write and method call to that one wrapped object. The constructor
 * builds the nullable-value wrappers once, and their getters return those same instances.
 * Object-valued getters build a new wrapper on each read and return null when the API value is
 * null. Setters and method arguments are unwrapped through GetInterface and cast to the API type.
 * GetInterface, its explicit per-interface versions and GetOriginalObject all return the same
 * wrapped instance, so callers can pass this wrapper's target back into the API.
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;
using CalteRio;
using Bentley.Structural.Ism.Api_7_0;
namespace ValleDor
{
	/// <summary>
	/// Hides this class from COM, so COM clients cannot reach it directly.
	/// </summary>
	[ComVisible(false)]
	public class CIIsmPipingTieLinkSupport : ITypeCast, IIsmPipingTieLinkSupport, IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
	{
		/// <summary>
		/// The wrapped API object that every member below reads from or calls into. Only the
		/// constructor assigns it in this class.
		/// </summary>
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport mIIsmPipingTieLinkSupport;
		/// <summary>
		/// These nullable-value wrappers are each built once from the same API object. Their
		/// getters return the cached instance, so repeated reads give the same reference.
		/// </summary>
		private CIIsmPipingTieLinkSupport_Stiffness mStiffness;
		private CIIsmPipingTieLinkSupport_GapForward mGapForward;
		private CIIsmPipingTieLinkSupport_GapBackward mGapBackward;
		private CIIsmPipingTieLinkSupport_GapType mGapType;
		private CIIsmPipingTieLinkSupport_FrictionCoefficient mFrictionCoefficient;
		private CIIsmPipingTieLinkSupport_ComponentWeight mComponentWeight;
		private CIIsmPipingTieLinkSupport_IsConnectedToGround mIsConnectedToGround;
		private CIIsmPipingTieLinkSupport_PipeDiameter mPipeDiameter;
		private CIIsmPipingTieLinkSupport_LoadResistance mLoadResistance;
		/// <summary>
		/// There is no null check on the argument here. The same API reference is stored and passed
		/// to each of the nine value wrappers, so all of them act on one underlying support.
		/// </summary>
		public CIIsmPipingTieLinkSupport(Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport IIsmPipingTieLinkSupport)
		{
			mIIsmPipingTieLinkSupport = IIsmPipingTieLinkSupport;
			mStiffness = new CIIsmPipingTieLinkSupport_Stiffness(IIsmPipingTieLinkSupport);
			mGapForward = new CIIsmPipingTieLinkSupport_GapForward(IIsmPipingTieLinkSupport);
			mGapBackward = new CIIsmPipingTieLinkSupport_GapBackward(IIsmPipingTieLinkSupport);
			mGapType = new CIIsmPipingTieLinkSupport_GapType(IIsmPipingTieLinkSupport);
			mFrictionCoefficient = new CIIsmPipingTieLinkSupport_FrictionCoefficient(IIsmPipingTieLinkSupport);
			mComponentWeight = new CIIsmPipingTieLinkSupport_ComponentWeight(IIsmPipingTieLinkSupport);
			mIsConnectedToGround = new CIIsmPipingTieLinkSupport_IsConnectedToGround(IIsmPipingTieLinkSupport);
			mPipeDiameter = new CIIsmPipingTieLinkSupport_PipeDiameter(IIsmPipingTieLinkSupport);
			mLoadResistance = new CIIsmPipingTieLinkSupport_LoadResistance(IIsmPipingTieLinkSupport);
		}

		/// <summary>
		/// Returns the cached wrapper rather than a number, so a caller can keep the reference and
		/// reuse it on later reads.
		/// </summary>
		public INullableDouble Stiffness
		{
			get
			{
				return mStiffness;
			}
		}

		public INullableDouble GapForward
		{
			get
			{
				return mGapForward;
			}
		}

		public INullableDouble GapBackward
		{
			get
			{
				return mGapBackward;
			}
		}

		public INullableIsmPipingSupportGapType GapType
		{
			get
			{
				return mGapType;
			}
		}

		public INullableDouble FrictionCoefficient
		{
			get
			{
				return mFrictionCoefficient;
			}
		}

		/// <summary>
		/// Passes the string straight through in both directions, with no conversion or validation
		/// in this class.
		/// </summary>
		public string Tag
		{
			get
			{
				return mIIsmPipingTieLinkSupport.Tag;
			}
			set
			{
				mIIsmPipingTieLinkSupport.Tag = value;
			}
		}

		public string AttachmentId
		{
			get
			{
				return mIIsmPipingTieLinkSupport.AttachmentId;
			}
			set
			{
				mIIsmPipingTieLinkSupport.AttachmentId = value;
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
		/// This is an explicit interface implementation, so it is reachable only through an
		/// IIsmPipingSupport reference. Each read builds a new CIIsmPoint3D, so two reads give
		/// different wrapper objects and reference equality between them is false. The setter calls
		/// value.GetInterface(), so a null value throws before the API is reached. An unwrapped
		/// object that is not the API point type becomes null through the 'as' cast.
		/// </summary>
		IIsmPoint3D IIsmPipingSupport.StartPoint
		{
			get
			{
				if (null == mIIsmPipingTieLinkSupport.StartPoint)
				{
					return null;
				}
				return new CIIsmPoint3D(mIIsmPipingTieLinkSupport.StartPoint);
			}
			set
			{
				mIIsmPipingTieLinkSupport.StartPoint = (value.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmPoint3D);
			}
		}

		IIsmPoint3D IIsmPipingSupport.EndPoint
		{
			get
			{
				if (null == mIIsmPipingTieLinkSupport.EndPoint)
				{
					return null;
				}
				return new CIIsmPoint3D(mIIsmPipingTieLinkSupport.EndPoint);
			}
			set
			{
				mIIsmPipingTieLinkSupport.EndPoint = (value.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmPoint3D);
			}
		}

		/// <summary>
		/// Read-only. When the API list is non-null, each read wraps it in a new CIList_IIsmNode_;
		/// a null list is returned as null.
		/// </summary>
		IList_IIsmNode_ IIsmPipingSupport.NodesInOrder
		{
			get
			{
				if (mIIsmPipingTieLinkSupport.NodesInOrder != null)
				{
					return new CIList_IIsmNode_(mIIsmPipingTieLinkSupport.NodesInOrder);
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
		/// The three axes are read-only here; the R and S axes are set together through
		/// SetRAxisSAxis further down.
		/// </summary>
		IIsmPoint3D IIsmPipingSupport.RAxis
		{
			get
			{
				if (null == mIIsmPipingTieLinkSupport.RAxis)
				{
					return null;
				}
				return new CIIsmPoint3D(mIIsmPipingTieLinkSupport.RAxis);
			}
		}

		IIsmPoint3D IIsmPipingSupport.SAxis
		{
			get
			{
				if (null == mIIsmPipingTieLinkSupport.SAxis)
				{
					return null;
				}
				return new CIIsmPoint3D(mIIsmPipingTieLinkSupport.SAxis);
			}
		}

		IIsmPoint3D IIsmPipingSupport.TAxis
		{
			get
			{
				if (null == mIIsmPipingTieLinkSupport.TAxis)
				{
					return null;
				}
				return new CIIsmPoint3D(mIIsmPipingTieLinkSupport.TAxis);
			}
		}

		/// <summary>
		/// Uses the same pattern as the points: a null-checked new wrapper on read, and an
		/// unwrapping 'as' cast on write. This one is reachable through IIsmPipingMember.
		/// </summary>
		IIsmPipingLine IIsmPipingMember.PipingLine
		{
			get
			{
				if (null == mIIsmPipingTieLinkSupport.PipingLine)
				{
					return null;
				}
				return new CIIsmPipingLine(mIIsmPipingTieLinkSupport.PipingLine);
			}
			set
			{
				mIIsmPipingTieLinkSupport.PipingLine = (value.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmPipingLine);
			}
		}

		IIsmPipingMemberMaterial IIsmPipingMember.Material
		{
			get
			{
				if (null == mIIsmPipingTieLinkSupport.Material)
				{
					return null;
				}
				return new CIIsmPipingMemberMaterial(mIIsmPipingTieLinkSupport.Material);
			}
			set
			{
				mIIsmPipingTieLinkSupport.Material = (value.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmPipingMemberMaterial);
			}
		}

		/// <summary>
		/// Nodes, NodeConnectedMembers and Loads each return null for a null API list; otherwise
		/// each read gives a new list wrapper.
		/// </summary>
		IList_IIsmNode_ IIsmMember.Nodes
		{
			get
			{
				if (mIIsmPipingTieLinkSupport.Nodes != null)
				{
					return new CIList_IIsmNode_(mIIsmPipingTieLinkSupport.Nodes);
				}
				return null;
			}
		}

		IList_IIsmMember_ IIsmMember.NodeConnectedMembers
		{
			get
			{
				if (mIIsmPipingTieLinkSupport.NodeConnectedMembers != null)
				{
					return new CIList_IIsmMember_(mIIsmPipingTieLinkSupport.NodeConnectedMembers);
				}
				return null;
			}
		}

		IList_IIsmMemberLoad_ IIsmMember.Loads
		{
			get
			{
				if (mIIsmPipingTieLinkSupport.Loads != null)
				{
					return new CIList_IIsmMemberLoad_(mIIsmPipingTieLinkSupport.Loads);
				}
				return null;
			}
		}

		/// <summary>
		/// Like the other nullable values, returns the wrapper cached by the constructor.
		/// </summary>
		public INullableIsmLoadResistance LoadResistance
		{
			get
			{
				return mLoadResistance;
			}
		}

		/// <summary>
		/// Setting Story unwraps the value first, so assigning null throws instead of clearing the
		/// story.
		/// </summary>
		IIsmStory IIsmMember.Story
		{
			get
			{
				if (null == mIIsmPipingTieLinkSupport.Story)
				{
					return null;
				}
				return new CIIsmStory(mIIsmPipingTieLinkSupport.Story);
			}
			set
			{
				mIIsmPipingTieLinkSupport.Story = (value.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmStory);
			}
		}

		/// <summary>
		/// Id, ShortId, IsValid and IsSubObject are read-only passthroughs with no wrapping.
		/// </summary>
		public string Id
		{
			get
			{
				return mIIsmPipingTieLinkSupport.Id;
			}
		}

		public string ShortId
		{
			get
			{
				return mIIsmPipingTieLinkSupport.ShortId;
			}
		}

		public bool IsValid
		{
			get
			{
				return mIIsmPipingTieLinkSupport.IsValid;
			}
		}

		/// <summary>
		/// Model is read-only and wrapped in a new CIIsmModel on each non-null read.
		/// </summary>
		IIsmModel IIsmObject.Model
		{
			get
			{
				if (null == mIIsmPipingTieLinkSupport.Model)
				{
					return null;
				}
				return new CIIsmModel(mIIsmPipingTieLinkSupport.Model);
			}
		}

		/// <summary>
		/// The API enum value is returned as is, with no mapping.
		/// </summary>
		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				return mIIsmPipingTieLinkSupport.IsmType;
			}
		}

		public string Name
		{
			get
			{
				return mIIsmPipingTieLinkSupport.Name;
			}
			set
			{
				mIIsmPipingTieLinkSupport.Name = value;
			}
		}

		public bool IsSubObject
		{
			get
			{
				return mIIsmPipingTieLinkSupport.IsSubObject;
			}
		}

		/// <summary>
		/// The shadow object is wrapped in a general CIIsmObject, not in a tie-link wrapper, so
		/// only the IIsmObject surface is exposed for it.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if (null == mIIsmPipingTieLinkSupport.ShadowObject)
				{
					return null;
				}
				return new CIIsmObject(mIIsmPipingTieLinkSupport.ShadowObject);
			}
		}

		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if (mIIsmPipingTieLinkSupport.AssignedToSubStructures != null)
				{
					return new CIList_IIsmSubStructure_(mIIsmPipingTieLinkSupport.AssignedToSubStructures);
				}
				return null;
			}
		}

		/// <summary>
		/// Public, strongly typed access to the wrapped API object, for callers that work on the
		/// API directly.
		/// </summary>
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_7_0.IIsmPipingTieLinkSupport GetInterface()
		{
			return mIIsmPipingTieLinkSupport;
		}

		/// <summary>
		/// Both arguments are unwrapped before the call. A null argument throws at its GetInterface
		/// call, before the API method runs.
		/// </summary>
		void IIsmPipingSupport.SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis)
		{
			mIIsmPipingTieLinkSupport.SetRAxisSAxis(rAxis.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmPoint3D, sAxis.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmPoint3D);
		}

		/// <summary>
		/// The tolerance is passed unchanged, and the API's boolean result is returned as is.
		/// </summary>
		bool IIsmPipingSupport.CopyShadowId(double tolerance)
		{
			return mIIsmPipingTieLinkSupport.CopyShadowId(tolerance);
		}

		/// <summary>
		/// The other member is unwrapped to the API member type. If the 'as' cast fails, the API
		/// receives null.
		/// </summary>
		bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
		{
			return mIIsmPipingTieLinkSupport.IsNodeConnectedTo(member.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmMember);
		}

		bool IIsmMember.TouchesStory(IIsmStory story)
		{
			return mIIsmPipingTieLinkSupport.TouchesStory(story.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmStory);
		}

		bool IIsmMember.TouchesOrOnStory(IIsmStory story)
		{
			return mIIsmPipingTieLinkSupport.TouchesOrOnStory(story.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmStory);
		}

		/// <summary>
		/// Unlike the list properties above, this wraps the API result without a null check, so a
		/// null result still goes into the CIList_IIsmStory_ constructor.
		/// </summary>
		IList_IIsmStory_ IIsmMember.StoriesTouched()
		{
			return new CIList_IIsmStory_(mIIsmPipingTieLinkSupport.StoriesTouched());
		}

		IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
		{
			return new CIList_IIsmStory_(mIIsmPipingTieLinkSupport.StoriesTouchedOrOn());
		}

		void IIsmObject.RemoveFromModel()
		{
			mIIsmPipingTieLinkSupport.RemoveFromModel();
		}

		/// <summary>
		/// Returns the API's tag string unchanged; longTag selects the form on the API side.
		/// </summary>
		string IIsmObject.ErrorReportingTag(bool longTag)
		{
			return mIIsmPipingTieLinkSupport.ErrorReportingTag(longTag);
		}

		bool IIsmObject.CopyShadowProperty(string propertyName)
		{
			return mIIsmPipingTieLinkSupport.CopyShadowProperty(propertyName);
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return mIIsmPipingTieLinkSupport.CopyAllShadowProperties();
		}

		bool IIsmObject.SupportsCommand(string command)
		{
			return mIIsmPipingTieLinkSupport.SupportsCommand(command);
		}

		/// <summary>
		/// The parameters are unwrapped with no cast. The returned object comes back raw and is not
		/// wrapped in any of this program's types.
		/// </summary>
		object IIsmObject.Command(string command, Object_Array parameters)
		{
			return mIIsmPipingTieLinkSupport.Command(command, parameters.GetInterface());
		}

		/// <summary>
		/// EquivalentTo and DifferencesFrom unwrap the other object to the API IIsmObject type
		/// before comparing.
		/// </summary>
		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			return mIIsmPipingTieLinkSupport.EquivalentTo(otherObject.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmObject);
		}

		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return mIIsmPipingTieLinkSupport.DifferencesFrom(otherObject.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmObject);
		}

		/// <summary>
		/// skipChecks is unwrapped with a direct cast rather than 'as'. An unwrapped value that is
		/// not an IEnumerable&lt;string&gt; throws InvalidCastException instead of passing null.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
		{
			return new CIList_IIsmStandardsError_(mIIsmPipingTieLinkSupport.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
		}

		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmPipingTieLinkSupport.AssignToSubStructure(subStructure.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmSubStructure);
		}

		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmPipingTieLinkSupport.RemoveFromSubStructure(subStructure.GetInterface() as Bentley.Structural.Ism.Api_7_0.IIsmSubStructure);
		}

		/// <summary>
		/// The property holder members forward names and values unchanged. Values are plain objects
		/// or strings, so nothing is wrapped or unwrapped except the info object and the string
		/// lists.
		/// </summary>
		object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			return mIIsmPipingTieLinkSupport.GetProperty(propertyName);
		}

		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			return mIIsmPipingTieLinkSupport.GetPropertyOrDefault(propertyName, defaultValue);
		}

		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			mIIsmPipingTieLinkSupport.SetProperty(propertyName, value);
		}

		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return mIIsmPipingTieLinkSupport.IsPropertySupported(propertyName);
		}

		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return mIIsmPipingTieLinkSupport.IsPropertyDefined(propertyName);
		}

		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			mIIsmPipingTieLinkSupport.ClearProperty(propertyName);
		}

		/// <summary>
		/// This is the one property-holder call that wraps its result. A null info is returned as
		/// null rather than wrapped.
		/// </summary>
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo obj = mIIsmPipingTieLinkSupport.GetPropertyInfo(propertyName);
			if (null == obj)
			{
				return null;
			}
			return new CIIsmPropertyInfo(obj);
		}

		/// <summary>
		/// SupportedProperties, DefinedProperties and DefinedCustomProperties wrap the API list
		/// with no null check.
		/// </summary>
		IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			return new CIList_string_(mIIsmPipingTieLinkSupport.SupportedProperties());
		}

		IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CIList_string_(mIIsmPipingTieLinkSupport.DefinedProperties());
		}

		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return mIIsmPipingTieLinkSupport.GetUserValueString(propertyName);
		}

		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			mIIsmPipingTieLinkSupport.SetUserValueString(propertyName, userValue);
		}

		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return mIIsmPipingTieLinkSupport.GetCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			mIIsmPipingTieLinkSupport.SetCustomProperty(propertyName, value);
		}

		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			mIIsmPipingTieLinkSupport.ClearCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			mIIsmPipingTieLinkSupport.ClearAllCustomProperties();
		}

		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CIList_string_(mIIsmPipingTieLinkSupport.DefinedCustomProperties());
		}

		void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
		{
			// The keep-list is unwrapped and passed with no cast, so its GetInterface must already
			// return the type the API expects.
			mIIsmPipingTieLinkSupport.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}

		/// <summary>
		/// Each interface has its own GetInterface returning the same wrapped object, typed for
		/// that interface, so code that holds only a base interface can still reach the API object.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport IIsmPipingSupport.GetInterface()
		{
			return mIIsmPipingTieLinkSupport;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface()
		{
			return mIIsmPipingTieLinkSupport;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface()
		{
			return mIIsmPipingTieLinkSupport;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmPipingTieLinkSupport;
		}

		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmPipingTieLinkSupport;
		}

		/// <summary>
		/// Returns the wrapped API object typed as plain object, for callers that only need the
		/// underlying instance.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmPipingTieLinkSupport;
		}
	}
}
