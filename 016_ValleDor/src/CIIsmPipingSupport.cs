/*
 * Adapts an Api_7_0 piping-support object to the ValleDor interfaces by holding one reference to
 * it and forwarding every member call to it. ValleDor arguments are unwrapped with GetInterface
 * before each call. Api_7_0 objects coming back are wrapped in new ValleDor wrappers, and most
 * object-valued members return null when the wrapped value is null. Four nullable-value members
 * are served by adapter objects built once in the constructor around the same reference. The
 * GetInterface overloads and GetOriginalObject hand that reference back out, so this wrapper can
 * be unwrapped again when it is passed to other wrappers.
 */
using System.Runtime.InteropServices;
using CalteRio;
using Bentley.Structural.Ism.Api_7_0;

namespace ValleDor
{
	/// <summary>
	/// ComVisible(false) keeps the class out of COM type exposure. Most interface members are
	/// implemented explicitly, so apart from the public properties and methods they can only be
	/// reached through a ValleDor interface reference.
	/// </summary>
	[ComVisible(false)]
	public class CIIsmPipingSupport : ValleDor.ITypeCast, ValleDor.IIsmPipingSupport, ValleDor.IIsmPipingMember, ValleDor.IIsmMember, ValleDor.IIsmObject, ValleDor.IIsmPropertyHolder
	{
		/// <summary>
		/// Returns the stored reference itself, not a copy. It is null only if the constructor was
		/// given null.
		/// </summary>
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport GetInterface()
		{
			return this.mIIsmPipingSupport;
		}
		/// <summary>
		/// Assigned once in the constructor and never reassigned in this class, so every forwarding
		/// member and all four adapters work on the same object.
		/// </summary>
		private Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport mIIsmPipingSupport = null;
		/// <summary>
		/// This is the only way in this class to change RAxis and SAxis, which have no setters.
		/// Both points are unwrapped before the call, so a null for either throws
		/// NullReferenceException and the wrapped object is never reached.
		/// </summary>
		void ValleDor.IIsmPipingSupport.SetRAxisSAxis(ValleDor.IIsmPoint3D rAxis, ValleDor.IIsmPoint3D sAxis)
		{
			this.mIIsmPipingSupport.SetRAxisSAxis(rAxis.GetInterface(), sAxis.GetInterface());
		}
		bool ValleDor.IIsmPipingSupport.CopyShadowId(double tolerance)
		{
			return this.mIIsmPipingSupport.CopyShadowId(tolerance);
		}
		/// <summary>
		/// The other member is unwrapped through IIsmMember.GetInterface. Passing another
		/// CIIsmPipingSupport therefore compares against its stored Api_7_0 object, not against the
		/// wrapper.
		/// </summary>
		bool ValleDor.IIsmMember.IsNodeConnectedTo(ValleDor.IIsmMember member)
		{
			return this.mIIsmPipingSupport.IsNodeConnectedTo(member.GetInterface());
		}
		bool ValleDor.IIsmMember.TouchesStory(ValleDor.IIsmStory story)
		{
			return this.mIIsmPipingSupport.TouchesStory(story.GetInterface());
		}
		bool ValleDor.IIsmMember.TouchesOrOnStory(ValleDor.IIsmStory story)
		{
			return this.mIIsmPipingSupport.TouchesOrOnStory(story.GetInterface());
		}
		/// <summary>
		/// The result is wrapped without a null test, unlike the list properties further down,
		/// which return null when the wrapped list is null.
		/// </summary>
		ValleDor.IList_IIsmStory_ ValleDor.IIsmMember.StoriesTouched()
		{
			return new ValleDor.CIList_IIsmStory_(this.mIIsmPipingSupport.StoriesTouched());
		}
		ValleDor.IList_IIsmStory_ ValleDor.IIsmMember.StoriesTouchedOrOn()
		{
			return new ValleDor.CIList_IIsmStory_(this.mIIsmPipingSupport.StoriesTouchedOrOn());
		}
		void ValleDor.IIsmObject.RemoveFromModel()
		{
			this.mIIsmPipingSupport.RemoveFromModel();
		}
		string ValleDor.IIsmObject.ErrorReportingTag(bool longTag)
		{
			return this.mIIsmPipingSupport.ErrorReportingTag(longTag);
		}
		bool ValleDor.IIsmObject.CopyShadowProperty(string propertyName)
		{
			return this.mIIsmPipingSupport.CopyShadowProperty(propertyName);
		}
		bool ValleDor.IIsmObject.CopyAllShadowProperties()
		{
			return this.mIIsmPipingSupport.CopyAllShadowProperties();
		}
		bool ValleDor.IIsmObject.SupportsCommand(string command)
		{
			return this.mIIsmPipingSupport.SupportsCommand(command);
		}
		/// <summary>
		/// Parameters are unwrapped before forwarding. The result is returned as a plain object
		/// with no conversion, so any Api_7_0 object inside it reaches the caller unwrapped.
		/// </summary>
		object ValleDor.IIsmObject.Command(string command, CalteRio.Object_Array parameters)
		{
			return this.mIIsmPipingSupport.Command(command, parameters.GetInterface());
		}
		/// <summary>
		/// The comparison is made between the two wrapped Api_7_0 objects. Two distinct ValleDor
		/// wrappers around equivalent objects are judged by the wrapped side, not by wrapper
		/// identity.
		/// </summary>
		bool ValleDor.IIsmObject.EquivalentTo(ValleDor.IIsmObject otherObject)
		{
			return this.mIIsmPipingSupport.EquivalentTo(otherObject.GetInterface());
		}
		string ValleDor.IIsmObject.DifferencesFrom(ValleDor.IIsmObject otherObject)
		{
			return this.mIIsmPipingSupport.DifferencesFrom(otherObject.GetInterface());
		}
		/// <summary>
		/// skipChecks must be non-null because it is unwrapped before the call. The error list is
		/// wrapped without a null test.
		/// </summary>
		ValleDor.IList_IIsmStandardsError_ ValleDor.IIsmObject.StandardsCheck(CalteRio.IEnumerable_string_ skipChecks)
		{
			return new ValleDor.CIList_IIsmStandardsError_(this.mIIsmPipingSupport.StandardsCheck(skipChecks.GetInterface()));
		}
		void ValleDor.IIsmObject.AssignToSubStructure(ValleDor.IIsmSubStructure subStructure)
		{
			this.mIIsmPipingSupport.AssignToSubStructure(subStructure.GetInterface());
		}
		void ValleDor.IIsmObject.RemoveFromSubStructure(ValleDor.IIsmSubStructure subStructure)
		{
			this.mIIsmPipingSupport.RemoveFromSubStructure(subStructure.GetInterface());
		}
		/// <summary>
		/// The value is returned exactly as the wrapped object gives it, with no wrapping, unlike
		/// GetPropertyInfo below.
		/// </summary>
		object ValleDor.IIsmPropertyHolder.GetProperty(string propertyName)
		{
			return this.mIIsmPipingSupport.GetProperty(propertyName);
		}
		object ValleDor.IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			return this.mIIsmPipingSupport.GetPropertyOrDefault(propertyName, defaultValue);
		}
		void ValleDor.IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			this.mIIsmPipingSupport.SetProperty(propertyName, value);
		}
		bool ValleDor.IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return this.mIIsmPipingSupport.IsPropertySupported(propertyName);
		}
		bool ValleDor.IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return this.mIIsmPipingSupport.IsPropertyDefined(propertyName);
		}
		void ValleDor.IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			this.mIIsmPipingSupport.ClearProperty(propertyName);
		}
		ValleDor.IIsmPropertyInfo ValleDor.IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			Bentley.Structural.Ism.Api_7_0.IIsmPropertyInfo returnValue__ = this.mIIsmPipingSupport.GetPropertyInfo(propertyName);
			// A null info is passed through as null rather than wrapped, so callers can test the
			// result against null.
			if (returnValue__ == null)
			{
				return null;
			}
			return new ValleDor.CIIsmPropertyInfo(returnValue__);
		}
		CalteRio.IList_string_ ValleDor.IIsmPropertyHolder.SupportedProperties()
		{
			return new CalteRio.CIList_string_(this.mIIsmPipingSupport.SupportedProperties());
		}
		CalteRio.IList_string_ ValleDor.IIsmPropertyHolder.DefinedProperties()
		{
			return new CalteRio.CIList_string_(this.mIIsmPipingSupport.DefinedProperties());
		}
		string ValleDor.IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return this.mIIsmPipingSupport.GetUserValueString(propertyName);
		}
		void ValleDor.IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			this.mIIsmPipingSupport.SetUserValueString(propertyName, userValue);
		}
		string ValleDor.IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return this.mIIsmPipingSupport.GetCustomProperty(propertyName);
		}
		void ValleDor.IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			this.mIIsmPipingSupport.SetCustomProperty(propertyName, value);
		}
		void ValleDor.IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			this.mIIsmPipingSupport.ClearCustomProperty(propertyName);
		}
		void ValleDor.IIsmPropertyHolder.ClearAllCustomProperties()
		{
			this.mIIsmPipingSupport.ClearAllCustomProperties();
		}
		CalteRio.IList_string_ ValleDor.IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new CalteRio.CIList_string_(this.mIIsmPipingSupport.DefinedCustomProperties());
		}
		void ValleDor.IIsmPropertyHolder.ClearCustomPropertiesExcept(CalteRio.IList_string_ propertiesToKeep)
		{
			// The list is unwrapped before the call, so a null list throws NullReferenceException
			// here. The names it contains are the custom properties that are kept.
			this.mIIsmPipingSupport.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}
		/// <summary>
		/// Adapters for the four nullable-valued public properties. Each is created once from the
		/// wrapped reference, so every read of ComponentWeight, IsConnectedToGround, PipeDiameter
		/// or LoadResistance returns the same adapter instance.
		/// </summary>
		private CIIsmPipingSupport_ComponentWeight mComponentWeight;
		private CIIsmPipingSupport_IsConnectedToGround mIsConnectedToGround;
		private CIIsmPipingSupport_PipeDiameter mPipeDiameter;
		private CIIsmPipingSupport_LoadResistance mLoadResistance;
		/// <summary>
		/// The argument is not checked. It is stored as given and handed to all four adapters. If
		/// it is null, every member that calls through it throws NullReferenceException when used.
		/// </summary>
		public CIIsmPipingSupport(Bentley.Structural.Ism.Api_7_0.IIsmPipingSupport IIsmPipingSupport)
		{
			this.mIIsmPipingSupport = IIsmPipingSupport;
			this.mComponentWeight = new ValleDor.CIIsmPipingSupport_ComponentWeight(IIsmPipingSupport);
			this.mIsConnectedToGround = new ValleDor.CIIsmPipingSupport_IsConnectedToGround(IIsmPipingSupport);
			this.mPipeDiameter = new ValleDor.CIIsmPipingSupport_PipeDiameter(IIsmPipingSupport);
			this.mLoadResistance = new ValleDor.CIIsmPipingSupport_LoadResistance(IIsmPipingSupport);
		}
		/// <summary>
		/// Reads and writes go straight to the wrapped object and nothing is cached here, so
		/// changes made elsewhere through the same object show up on the next read.
		/// </summary>
		public string Tag
		{
			get
			{
				return this.mIIsmPipingSupport.Tag;
			}
			set
			{
				this.mIIsmPipingSupport.Tag = value;
			}
		}
		public string AttachmentId
		{
			get
			{
				return this.mIIsmPipingSupport.AttachmentId;
			}
			set
			{
				this.mIIsmPipingSupport.AttachmentId = value;
			}
		}
		/// <summary>
		/// There is no setter. The property returns the adapter built in the constructor.
		/// </summary>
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
		ValleDor.IIsmPoint3D ValleDor.IIsmPipingSupport.StartPoint
		{
			get
			{
				// The wrapped StartPoint is read twice, once for the null test and once for
				// wrapping. Each non-null read produces a fresh CIIsmPoint3D, so two reads are
				// never the same reference.
				if (this.mIIsmPipingSupport.StartPoint == null)
				{
					return null;
				}
				return new ValleDor.CIIsmPoint3D(this.mIIsmPipingSupport.StartPoint);
			}
			set
			{
				// The value must be non-null, since GetInterface is called on it.
				this.mIIsmPipingSupport.StartPoint = value.GetInterface();
			}
		}
		ValleDor.IIsmPoint3D ValleDor.IIsmPipingSupport.EndPoint
		{
			get
			{
				if (this.mIIsmPipingSupport.EndPoint == null)
				{
					return null;
				}
				return new ValleDor.CIIsmPoint3D(this.mIIsmPipingSupport.EndPoint);
			}
			set
			{
				this.mIIsmPipingSupport.EndPoint = value.GetInterface();
			}
		}
		ValleDor.IList_IIsmNode_ ValleDor.IIsmPipingSupport.NodesInOrder
		{
			get
			{
				// Returns null when the wrapped list is null. Otherwise each read builds a new
				// list wrapper.
				if (this.mIIsmPipingSupport.NodesInOrder != null)
				{
					return new ValleDor.CIList_IIsmNode_(this.mIIsmPipingSupport.NodesInOrder);
				}
				return null;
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
		/// Read-only here. Change it together with SAxis through SetRAxisSAxis.
		/// </summary>
		ValleDor.IIsmPoint3D ValleDor.IIsmPipingSupport.RAxis
		{
			get
			{
				if (this.mIIsmPipingSupport.RAxis == null)
				{
					return null;
				}
				return new ValleDor.CIIsmPoint3D(this.mIIsmPipingSupport.RAxis);
			}
		}
		ValleDor.IIsmPoint3D ValleDor.IIsmPipingSupport.SAxis
		{
			get
			{
				if (this.mIIsmPipingSupport.SAxis == null)
				{
					return null;
				}
				return new ValleDor.CIIsmPoint3D(this.mIIsmPipingSupport.SAxis);
			}
		}
		/// <summary>
		/// There is no setter, and no method in this class assigns TAxis.
		/// </summary>
		ValleDor.IIsmPoint3D ValleDor.IIsmPipingSupport.TAxis
		{
			get
			{
				if (this.mIIsmPipingSupport.TAxis == null)
				{
					return null;
				}
				return new ValleDor.CIIsmPoint3D(this.mIIsmPipingSupport.TAxis);
			}
		}
		ValleDor.IIsmPipingLine ValleDor.IIsmPipingMember.PipingLine
		{
			get
			{
				// The cast selects the IIsmPipingMember view of the same wrapped object. It
				// creates nothing new.
				if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)this.mIIsmPipingSupport).PipingLine == null)
				{
					return null;
				}
				return new ValleDor.CIIsmPipingLine(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)this.mIIsmPipingSupport).PipingLine);
			}
			// A null value throws NullReferenceException at GetInterface before anything is
			// assigned.
			set
			{
				((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)this.mIIsmPipingSupport).PipingLine = value.GetInterface();
			}
		}
		ValleDor.IIsmPipingMemberMaterial ValleDor.IIsmPipingMember.Material
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)this.mIIsmPipingSupport).Material == null)
				{
					return null;
				}
				return new ValleDor.CIIsmPipingMemberMaterial(((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)this.mIIsmPipingSupport).Material);
			}
			set
			{
				((Bentley.Structural.Ism.Api_7_0.IIsmPipingMember)this.mIIsmPipingSupport).Material = value.GetInterface();
			}
		}
		ValleDor.IList_IIsmNode_ ValleDor.IIsmMember.Nodes
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingSupport).Nodes != null)
				{
					return new ValleDor.CIList_IIsmNode_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingSupport).Nodes);
				}
				return null;
			}
		}
		ValleDor.IList_IIsmMember_ ValleDor.IIsmMember.NodeConnectedMembers
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingSupport).NodeConnectedMembers != null)
				{
					return new ValleDor.CIList_IIsmMember_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingSupport).NodeConnectedMembers);
				}
				return null;
			}
		}
		ValleDor.IList_IIsmMemberLoad_ ValleDor.IIsmMember.Loads
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingSupport).Loads != null)
				{
					return new ValleDor.CIList_IIsmMemberLoad_(((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingSupport).Loads);
				}
				return null;
			}
		}
		/// <summary>
		/// Returns the constructor-built adapter, the same instance on every read.
		/// </summary>
		public ValleDor.INullableIsmLoadResistance LoadResistance
		{
			get
			{
				return this.mLoadResistance;
			}
		}
		ValleDor.IIsmStory ValleDor.IIsmMember.Story
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingSupport).Story == null)
				{
					return null;
				}
				return new ValleDor.CIIsmStory(((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingSupport).Story);
			}
			// The story must be non-null, since it is unwrapped with GetInterface.
			set
			{
				((Bentley.Structural.Ism.Api_7_0.IIsmMember)this.mIIsmPipingSupport).Story = value.GetInterface();
			}
		}
		/// <summary>
		/// Read-only here, and read through the IIsmObject view of the wrapped object on every
		/// access.
		/// </summary>
		public string Id
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).Id;
			}
		}
		public string ShortId
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).ShortId;
			}
		}
		public bool IsValid
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).IsValid;
			}
		}
		ValleDor.IIsmModel ValleDor.IIsmObject.Model
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).Model == null)
				{
					return null;
				}
				return new ValleDor.CIIsmModel(((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).Model);
			}
		}
		/// <summary>
		/// The Api_7_0 enum value is returned unchanged, because an enum value needs no wrapper.
		/// </summary>
		Bentley.Structural.Ism.Api_7_0.IsmObjectType ValleDor.IIsmObject.IsmType
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).IsmType;
			}
		}
		public string Name
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).Name;
			}
			set
			{
				((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).Name = value;
			}
		}
		public bool IsSubObject
		{
			get
			{
				return ((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).IsSubObject;
			}
		}
		ValleDor.IIsmObject ValleDor.IIsmObject.ShadowObject
		{
			get
			{
				// The shadow is wrapped in CIIsmObject rather than in a piping-support wrapper,
				// whatever its actual type.
				if (((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).ShadowObject == null)
				{
					return null;
				}
				return new ValleDor.CIIsmObject(((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).ShadowObject);
			}
		}
		ValleDor.IList_IIsmSubStructure_ ValleDor.IIsmObject.AssignedToSubStructures
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).AssignedToSubStructures != null)
				{
					return new ValleDor.CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_7_0.IIsmObject)this.mIIsmPipingSupport).AssignedToSubStructures);
				}
				return null;
			}
		}
		/// <summary>
		/// Each of the GetInterface overloads returns the same stored reference, typed as a base
		/// interface. The implicit conversion compiles only because Api_7_0.IIsmPipingSupport
		/// derives from that interface, so unwrapping through any ValleDor view yields the one
		/// wrapped object.
		/// </summary>
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPipingMember ValleDor.IIsmPipingMember.GetInterface()
		{
			return this.mIIsmPipingSupport;
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmMember ValleDor.IIsmMember.GetInterface()
		{
			return this.mIIsmPipingSupport;
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmObject ValleDor.IIsmObject.GetInterface()
		{
			return this.mIIsmPipingSupport;
		}
		[ComVisible(false)]
		Bentley.Structural.Ism.Api_7_0.IIsmPropertyHolder ValleDor.IIsmPropertyHolder.GetInterface()
		{
			return this.mIIsmPipingSupport;
		}
		/// <summary>
		/// Hands back the stored reference typed as object. It is null only when the constructor
		/// received null.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return this.mIIsmPipingSupport;
		}
	}
}
