/*
 * Wraps one Api_7_0 damper-support object so it can be used through the CalteRio-side interfaces,
 * and forwards each property and method to that object. On the way in, wrapper arguments are
 * unwrapped with GetInterface. On the way out, results that are API objects or lists are wrapped
 * in new C-prefixed adapters. The nullable stiffness, weight, ground, diameter and load-resistance
 * values come from adapter objects built once in the constructor. The only state is the single
 * underlying reference, which is set once in the constructor. Most members are explicit interface
 * implementations, so they can only be reached through a reference typed as that interface.
 */
using CalteRio;

namespace ValleDor
{
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmPipingDamperSupport : ITypeCast, IIsmPipingDamperSupport, IIsmPipingSupport, IIsmPipingMember, IIsmMember, IIsmObject, IIsmPropertyHolder
	{
		/// <summary>
		/// Assigned only in the constructor. Every GetInterface overload and GetOriginalObject
		/// return this same reference, so a wrapper and its unwrapped form always point at one
		/// underlying instance.
		/// </summary>
		Bentley.Structural.Ism.Api_7_0.IIsmPipingDamperSupport mIIsmPipingDamperSupport;

		/// <summary>
		/// All five nullable-value adapters receive the same underlying object, so reads and writes
		/// through them act on the instance this wrapper holds.
		/// </summary>
		public CIIsmPipingDamperSupport(Bentley.Structural.Ism.Api_7_0.IIsmPipingDamperSupport IIsmPipingDamperSupport)
		{
			mIIsmPipingDamperSupport = IIsmPipingDamperSupport;
			mStiffness = new CIIsmPipingDamperSupport_Stiffness(IIsmPipingDamperSupport);
			mComponentWeight = new CIIsmPipingDamperSupport_ComponentWeight(IIsmPipingDamperSupport);
			mIsConnectedToGround = new CIIsmPipingDamperSupport_IsConnectedToGround(IIsmPipingDamperSupport);
			mPipeDiameter = new CIIsmPipingDamperSupport_PipeDiameter(IIsmPipingDamperSupport);
			mLoadResistance = new CIIsmPipingDamperSupport_LoadResistance(IIsmPipingDamperSupport);
		}

		/// <summary>
		/// Built once in the constructor. The Stiffness getter hands out this same instance on
		/// every call, so all callers share one adapter.
		/// </summary>
		CIIsmPipingDamperSupport_Stiffness mStiffness;
		public CalteRio.INullableDouble Stiffness
		{
			get
			{
				return mStiffness;
			}
		}

		IIsmPoint3D IIsmPipingDamperSupport.Direction
		{
			get
			{
				// The underlying Direction is read twice, once for the null test and once to wrap
				// it. An unset value comes back as null rather than as an empty point.
				if (mIIsmPipingDamperSupport.Direction == null)
					return null;
				// A new CIIsmPoint3D is created on each read, so two reads of Direction never
				// return the same wrapper reference even when the underlying point is unchanged.
				return new CIIsmPoint3D(mIIsmPipingDamperSupport.Direction);
			}
			set
			{
				// The point is unwrapped, so the underlying object stores its own point type
				// rather than the CalteRio wrapper.
				mIIsmPipingDamperSupport.Direction = value.GetInterface();
			}
		}

		public string Tag
		{
			get
			{
				return mIIsmPipingDamperSupport.Tag;
			}
			set
			{
				mIIsmPipingDamperSupport.Tag = value;
			}
		}

		public string AttachmentId
		{
			get
			{
				return mIIsmPipingDamperSupport.AttachmentId;
			}
			set
			{
				mIIsmPipingDamperSupport.AttachmentId = value;
			}
		}

		CIIsmPipingDamperSupport_ComponentWeight mComponentWeight;
		public CalteRio.INullableDouble ComponentWeight
		{
			get
			{
				return mComponentWeight;
			}
		}

		CIIsmPipingDamperSupport_IsConnectedToGround mIsConnectedToGround;
		public CalteRio.INullableBool IsConnectedToGround
		{
			get
			{
				return mIsConnectedToGround;
			}
		}

		/// <summary>
		/// Works like Direction: null maps to null, each read builds a fresh point wrapper, and the
		/// setter stores the unwrapped point.
		/// </summary>
		IIsmPoint3D IIsmPipingSupport.StartPoint
		{
			get
			{
				if (mIIsmPipingDamperSupport.StartPoint == null)
					return null;
				return new CIIsmPoint3D(mIIsmPipingDamperSupport.StartPoint);
			}
			set
			{
				mIIsmPipingDamperSupport.StartPoint = value.GetInterface();
			}
		}

		IIsmPoint3D IIsmPipingSupport.EndPoint
		{
			get
			{
				if (mIIsmPipingDamperSupport.EndPoint == null)
					return null;
				return new CIIsmPoint3D(mIIsmPipingDamperSupport.EndPoint);
			}
			set
			{
				mIIsmPipingDamperSupport.EndPoint = value.GetInterface();
			}
		}

		IList_IIsmNode_ IIsmPipingSupport.NodesInOrder
		{
			get
			{
				// A null list stays null. Otherwise each read wraps the underlying list in a new
				// read-only adapter, so the wrapper exposes no setter for the node order.
				if (mIIsmPipingDamperSupport.NodesInOrder != null)
					return new CIList_IIsmNode_(mIIsmPipingDamperSupport.NodesInOrder);
				return null;
			}
		}

		CIIsmPipingDamperSupport_PipeDiameter mPipeDiameter;
		public CalteRio.INullableDouble PipeDiameter
		{
			get
			{
				return mPipeDiameter;
			}
		}

		/// <summary>
		/// The R, S and T axes have no setters here. R and S can only be changed together through
		/// SetRAxisSAxis, and this wrapper offers no way to write T directly.
		/// </summary>
		IIsmPoint3D IIsmPipingSupport.RAxis
		{
			get
			{
				if (mIIsmPipingDamperSupport.RAxis == null)
					return null;
				return new CIIsmPoint3D(mIIsmPipingDamperSupport.RAxis);
			}
		}

		IIsmPoint3D IIsmPipingSupport.SAxis
		{
			get
			{
				if (mIIsmPipingDamperSupport.SAxis == null)
					return null;
				return new CIIsmPoint3D(mIIsmPipingDamperSupport.SAxis);
			}
		}

		IIsmPoint3D IIsmPipingSupport.TAxis
		{
			get
			{
				if (mIIsmPipingDamperSupport.TAxis == null)
					return null;
				return new CIIsmPoint3D(mIIsmPipingDamperSupport.TAxis);
			}
		}

		/// <summary>
		/// Same null-to-null and wrap-on-read pattern as the point properties. The setter unwraps
		/// the piping line before storing it.
		/// </summary>
		IIsmPipingLine IIsmPipingMember.PipingLine
		{
			get
			{
				if (mIIsmPipingDamperSupport.PipingLine == null)
					return null;
				return new CIIsmPipingLine(mIIsmPipingDamperSupport.PipingLine);
			}
			set
			{
				mIIsmPipingDamperSupport.PipingLine = value.GetInterface();
			}
		}

		/// <summary>
		/// The material is wrapped on read and unwrapped on write, so the underlying object only
		/// ever sees its own material type.
		/// </summary>
		IIsmPipingMemberMaterial IIsmPipingMember.Material
		{
			get
			{
				if (mIIsmPipingDamperSupport.Material == null)
					return null;
				return new CIIsmPipingMemberMaterial(mIIsmPipingDamperSupport.Material);
			}
			set
			{
				mIIsmPipingDamperSupport.Material = value.GetInterface();
			}
		}

		IList_IIsmNode_ IIsmMember.Nodes
		{
			get
			{
				// Each read that finds a list builds a new CIList_IIsmNode_ over it.
				if (mIIsmPipingDamperSupport.Nodes != null)
					return new CIList_IIsmNode_(mIIsmPipingDamperSupport.Nodes);
				return null;
			}
		}

		IList_IIsmMember_ IIsmMember.NodeConnectedMembers
		{
			get
			{
				if (mIIsmPipingDamperSupport.NodeConnectedMembers != null)
					return new CIList_IIsmMember_(mIIsmPipingDamperSupport.NodeConnectedMembers);
				return null;
			}
		}

		IList_IIsmMemberLoad_ IIsmMember.Loads
		{
			get
			{
				if (mIIsmPipingDamperSupport.Loads != null)
					return new CIList_IIsmMemberLoad_(mIIsmPipingDamperSupport.Loads);
				return null;
			}
		}

		CIIsmPipingDamperSupport_LoadResistance mLoadResistance;
		/// <summary>
		/// Uses the same shared-adapter pattern as Stiffness, but its adapter type is a nullable
		/// load-resistance enum holder rather than a nullable double.
		/// </summary>
		public INullableIsmLoadResistance LoadResistance
		{
			get
			{
				return mLoadResistance;
			}
		}

		IIsmStory IIsmMember.Story
		{
			get
			{
				if (mIIsmPipingDamperSupport.Story == null)
					return null;
				return new CIIsmStory(mIIsmPipingDamperSupport.Story);
			}
			set
			{
				mIIsmPipingDamperSupport.Story = value.GetInterface();
			}
		}

		/// <summary>
		/// Id and ShortId are read-only pass-throughs. Only Tag, AttachmentId and Name can be
		/// written through this wrapper as plain strings.
		/// </summary>
		public string Id
		{
			get
			{
				return mIIsmPipingDamperSupport.Id;
			}
		}

		public string ShortId
		{
			get
			{
				return mIIsmPipingDamperSupport.ShortId;
			}
		}

		public bool IsValid
		{
			get
			{
				return mIIsmPipingDamperSupport.IsValid;
			}
		}

		IIsmModel IIsmObject.Model
		{
			get
			{
				if (mIIsmPipingDamperSupport.Model == null)
					return null;
				return new CIIsmModel(mIIsmPipingDamperSupport.Model);
			}
		}

		IsmObjectType IIsmObject.IsmType
		{
			get
			{
				// The value is returned without any conversion or wrapping.
				return mIIsmPipingDamperSupport.IsmType;
			}
		}

		public string Name
		{
			get
			{
				return mIIsmPipingDamperSupport.Name;
			}
			set
			{
				mIIsmPipingDamperSupport.Name = value;
			}
		}

		public bool IsSubObject
		{
			get
			{
				return mIIsmPipingDamperSupport.IsSubObject;
			}
		}

		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if (mIIsmPipingDamperSupport.ShadowObject == null)
					return null;
				// The shadow object is wrapped as the general CIIsmObject, so members specific to
				// the damper-support type are not reachable through the returned wrapper.
				return new CIIsmObject(mIIsmPipingDamperSupport.ShadowObject);
			}
		}

		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if (mIIsmPipingDamperSupport.AssignedToSubStructures != null)
					return new CIList_IIsmSubStructure_(mIIsmPipingDamperSupport.AssignedToSubStructures);
				return null;
			}
		}

		/// <summary>
		/// This is the public unwrap, typed to the most specific API interface. The explicit
		/// overloads further down return the same reference under base interface types.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_7_0.IIsmPipingDamperSupport GetInterface()
		{
			return mIIsmPipingDamperSupport;
		}

		void IIsmPipingSupport.SetRAxisSAxis(IIsmPoint3D rAxis, IIsmPoint3D sAxis)
		{
			// Both axes are unwrapped and passed in one call, which is the only way this wrapper
			// changes RAxis or SAxis.
			mIIsmPipingDamperSupport.SetRAxisSAxis(rAxis.GetInterface(), sAxis.GetInterface());
		}

		bool IIsmPipingSupport.CopyShadowId(double tolerance)
		{
			// The tolerance passes through unchanged, and the result comes straight from the
			// underlying object.
			return mIIsmPipingDamperSupport.CopyShadowId(tolerance);
		}

		bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
		{
			return mIIsmPipingDamperSupport.IsNodeConnectedTo(member.GetInterface());
		}

		bool IIsmMember.TouchesStory(IIsmStory story)
		{
			return mIIsmPipingDamperSupport.TouchesStory(story.GetInterface());
		}

		bool IIsmMember.TouchesOrOnStory(IIsmStory story)
		{
			return mIIsmPipingDamperSupport.TouchesOrOnStory(story.GetInterface());
		}

		IList_IIsmStory_ IIsmMember.StoriesTouched()
		{
			// The result is wrapped in a new story-list adapter on every call.
			return new CIList_IIsmStory_(mIIsmPipingDamperSupport.StoriesTouched());
		}

		IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
		{
			return new CIList_IIsmStory_(mIIsmPipingDamperSupport.StoriesTouchedOrOn());
		}

		void IIsmObject.RemoveFromModel()
		{
			mIIsmPipingDamperSupport.RemoveFromModel();
		}

		string IIsmObject.ErrorReportingTag(bool longTag)
		{
			return mIIsmPipingDamperSupport.ErrorReportingTag(longTag);
		}

		bool IIsmObject.CopyShadowProperty(string propertyName)
		{
			return mIIsmPipingDamperSupport.CopyShadowProperty(propertyName);
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return mIIsmPipingDamperSupport.CopyAllShadowProperties();
		}

		bool IIsmObject.SupportsCommand(string command)
		{
			return mIIsmPipingDamperSupport.SupportsCommand(command);
		}

		object IIsmObject.Command(string command, Object_Array parameters)
		{
			// The parameter array is unwrapped, but the returned object is passed back as-is. Any
			// API object it contains reaches the caller unwrapped.
			return mIIsmPipingDamperSupport.Command(command, parameters.GetInterface());
		}

		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			return mIIsmPipingDamperSupport.EquivalentTo(otherObject.GetInterface());
		}

		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return mIIsmPipingDamperSupport.DifferencesFrom(otherObject.GetInterface());
		}

		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
		{
			// The unwrapped skip list is cast to IEnumerable<string>. If the unwrapped object does
			// not implement that interface, the cast throws InvalidCastException before the check
			// runs.
			return new CIList_IIsmStandardsError_(mIIsmPipingDamperSupport.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
		}

		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmPipingDamperSupport.AssignToSubStructure(subStructure.GetInterface());
		}

		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			mIIsmPipingDamperSupport.RemoveFromSubStructure(subStructure.GetInterface());
		}

		object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			// The property value is returned exactly as the underlying object gives it, with no
			// CalteRio wrapping applied.
			return mIIsmPipingDamperSupport.GetProperty(propertyName);
		}

		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			return mIIsmPipingDamperSupport.GetPropertyOrDefault(propertyName, defaultValue);
		}

		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			// The value is forwarded unchanged, and any CalteRio wrapper passed in is not
			// unwrapped.
			mIIsmPipingDamperSupport.SetProperty(propertyName, value);
		}

		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return mIIsmPipingDamperSupport.IsPropertySupported(propertyName);
		}

		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return mIIsmPipingDamperSupport.IsPropertyDefined(propertyName);
		}

		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			mIIsmPipingDamperSupport.ClearProperty(propertyName);
		}

		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			// The result is held in a local, so the underlying lookup runs once. The property
			// getters above call the underlying getter twice.
			var _Value = mIIsmPipingDamperSupport.GetPropertyInfo(propertyName);
			if (_Value == null)
				return null;
			return new CIIsmPropertyInfo(_Value);
		}

		IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			// Each call builds a new string-list adapter over the names returned by the underlying
			// object.
			return new CIList_string_(mIIsmPipingDamperSupport.SupportedProperties());
		}

		IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new CIList_string_(mIIsmPipingDamperSupport.DefinedProperties());
		}

		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return mIIsmPipingDamperSupport.GetUserValueString(propertyName);
		}

		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			mIIsmPipingDamperSupport.SetUserValueString(propertyName, userValue);
		}

		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return mIIsmPipingDamperSupport.GetCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			mIIsmPipingDamperSupport.SetCustomProperty(propertyName, value);
		}

		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			mIIsmPipingDamperSupport.ClearCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			mIIsmPipingDamperSupport.ClearAllCustomProperties();
		}

		IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CIList_string_(mIIsmPipingDamperSupport.DefinedCustomProperties());
		}

		void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
		{
			// The keep-list is unwrapped before forwarding, so the underlying object receives its
			// own list type.
			mIIsmPipingDamperSupport.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}

		/// <summary>
		/// Each explicit GetInterface returns the same field typed as a base API interface. That
		/// this compiles shows the field's type converts implicitly to each of those interfaces.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport IIsmPipingSupport.GetInterface()
		{
			return mIIsmPipingDamperSupport;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPipingMember IIsmPipingMember.GetInterface()
		{
			return mIIsmPipingDamperSupport;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmMember IIsmMember.GetInterface()
		{
			return mIIsmPipingDamperSupport;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmPipingDamperSupport;
		}

		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmPipingDamperSupport;
		}

		/// <summary>
		/// Returns the same underlying reference typed as object, for callers that do not know the
		/// API interface type.
		/// </summary>
		[System.Runtime.InteropServices.ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmPipingDamperSupport;
		}
	}
}
