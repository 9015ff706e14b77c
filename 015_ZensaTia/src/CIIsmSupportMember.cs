/*
 * Adapts one Bentley ISM support member to the ZensaTia interfaces by holding it in a single field
 * and forwarding every property and method to it. Arguments that are ZensaTia wrappers are
 * unwrapped with GetInterface before the call. Bentley object and list results are wrapped in new
 * ZensaTia adapters on the way back, with null mapped to null wherever the code tests for it.
 * Strings, booleans, enums and property values pass through unchanged. The class keeps no state
 * beyond the wrapped object, so every read reflects the underlying model at that moment.
 */
using System.Runtime.InteropServices;

namespace ZensaTia
{
 	[ComVisible(false)]
	public class CIIsmSupportMember : ITypeCast, IIsmSupportMember
	{
		/// <summary>
		/// The only state. It is set once by the constructor and returned unchanged by every
		/// GetInterface overload and by GetOriginalObject.
		/// </summary>
		Bentley.Structural.Ism.Api_5_0.IIsmSupportMember mIIsmSupportMember;

		/// <summary>
		/// Stores the reference as given, with no null test. A null argument is only noticed when a
		/// member first dereferences the field, which then throws NullReferenceException.
		/// </summary>
		public CIIsmSupportMember(Bentley.Structural.Ism.Api_5_0.IIsmSupportMember IIsmSupportMember)
		{
			mIIsmSupportMember = IIsmSupportMember;
		}
				
		/// <summary>
		/// Implemented explicitly, so it is reachable only through an IIsmSupportMember reference.
		/// The same holds for every interface-qualified member below, while Id, ShortId, IsValid,
		/// Name and IsSubObject are public.
		/// </summary>
		IList_IIsmSpanningMember_ IIsmSupportMember.RepresentedMembers
		{
			get
			{
				// The underlying property is read twice, once for the null test and once to wrap.
				// Each read yields a new CIList wrapper, so two reads never return the same
				// reference.
				if (mIIsmSupportMember.RepresentedMembers != null)
				{
					return new CIList_IIsmSpanningMember_(mIIsmSupportMember.RepresentedMembers);
				}
				return null;
			}
			set
		    {
				// This side has no null test: a null value throws NullReferenceException when
				// GetInterface is called on it.
				mIIsmSupportMember.RepresentedMembers = value.GetInterface();
			}
		}

		IList_IIsmNode_ IIsmMember.Nodes
		{
			get
			{
				// The cast never throws InvalidCastException: it is an upcast the compiler already
				// allows, since IIsmMember.GetInterface near the end returns this field as
				// IIsmMember with no cast. The IIsmObject and IIsmPropertyHolder casts elsewhere
				// hold for the same reason.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmSupportMember).Nodes != null)
				{
					return new CIList_IIsmNode_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSupportMember).Nodes);
				}
				return null;
			}
		}
			
		IList_IIsmMember_ IIsmMember.NodeConnectedMembers
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmSupportMember).NodeConnectedMembers != null)
				{
					return new CIList_IIsmMember_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSupportMember).NodeConnectedMembers);
				}
				return null;
			}
		}
			
		IList_IIsmReaction_ IIsmMember.Reactions
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmSupportMember).Reactions != null)
				{
					return new CIList_IIsmReaction_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSupportMember).Reactions);
				}
				return null;
			}
		}
			
		IList_IIsmPointReaction_ IIsmMember.PointReactions
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmSupportMember).PointReactions != null)
				{
					return new CIList_IIsmPointReaction_(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSupportMember).PointReactions);
				}
				return null;
			}
		}
			
		IIsmStory IIsmMember.Story
		{
			get
			{
				// The null test is written the other way round from the list properties, but the
				// effect is the same: null in, null out, otherwise a fresh CIIsmStory.
				if (((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmSupportMember).Story == null)
				{
					return null;
				}
				return new CIIsmStory(((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSupportMember).Story);
			}
			// As in the RepresentedMembers setter, assigning null throws NullReferenceException
			// from value.GetInterface().
			set
		    {
				((Bentley.Structural.Ism.Api_5_0.IIsmMember)mIIsmSupportMember).Story = value.GetInterface();
			}
		}
		
		public string Id
		{
			get {
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSupportMember).Id;
			}
		}
			
		public string ShortId
		{
			get {
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSupportMember).ShortId;
			}
		}
			
		public bool IsValid
		{
			get {
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSupportMember).IsValid;
			}
		}
			
		IIsmModel IIsmObject.Model
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).Model == null)
				{
					return null;
				}
				return new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSupportMember).Model);
			}
		}
			
		IsmObjectType IIsmObject.IsmType
		{
			get {
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSupportMember).IsmType;
			}
		}
			
		public string Name
		{
			get {
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSupportMember).Name;
			}
			set {
				((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSupportMember).Name = value;
			}
		}
			
		public bool IsSubObject
		{
			get {
				return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSupportMember).IsSubObject;
			}
		}
			
		/// <summary>
		/// The shadow is wrapped as a general CIIsmObject, not as a support member, so a caller
		/// gets only the IIsmObject surface of it.
		/// </summary>
		IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).ShadowObject == null)
			    {
					return null;
				}
				return new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSupportMember).ShadowObject);
			}
		}
			
		IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).AssignedToSubStructures != null)
				{
					return new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmSupportMember).AssignedToSubStructures);
				}
				return null;
			}
		}
			
		/// <summary>
		/// Public and typed as the most specific Bentley interface. The explicit GetInterface
		/// overloads near the end return the same field typed as the base interfaces. Calls such as
		/// member.GetInterface() in IsNodeConnectedTo reach those overloads when the argument is an
		/// IIsmMember.
		/// </summary>
		[ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmSupportMember GetInterface()
		{
			return mIIsmSupportMember;
		}
			
		/// <summary>
		/// The argument is unwrapped with GetInterface, so a null member throws
		/// NullReferenceException before the Bentley call. The Boolean comes straight from Bentley,
		/// and RemoveRepresentedMember works the same way.
		/// </summary>
		bool IIsmSupportMember.AddRepresentedMember(IIsmSpanningMember member)
		{
			return mIIsmSupportMember.AddRepresentedMember(member.GetInterface());
		}

		bool IIsmSupportMember.RemoveRepresentedMember(IIsmSpanningMember member)
		{
			return mIIsmSupportMember.RemoveRepresentedMember(member.GetInterface());
		}

		bool IIsmMember.IsNodeConnectedTo(IIsmMember member)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmSupportMember).IsNodeConnectedTo(member.GetInterface());
		}

		bool IIsmMember.TouchesStory(IIsmStory story)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmSupportMember).TouchesStory(story.GetInterface());
		}

		bool IIsmMember.TouchesOrOnStory(IIsmStory story)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmSupportMember).TouchesOrOnStory(story.GetInterface());
		}

		/// <summary>
		/// Unlike the list properties, there is no null test here. Whatever StoriesTouched returns,
		/// null included, is wrapped in a new CIList_IIsmStory_, and StoriesTouchedOrOn below does
		/// the same.
		/// </summary>
		IList_IIsmStory_ IIsmMember.StoriesTouched()
		{
			return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmSupportMember).StoriesTouched());
		}

		IList_IIsmStory_ IIsmMember.StoriesTouchedOrOn()
		{
			return new CIList_IIsmStory_(((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmSupportMember).StoriesTouchedOrOn());
		}

		bool IIsmMember.IsSpanningMember()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmSupportMember).IsSpanningMember();
		}

		bool IIsmMember.IsSupportMember()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMember) mIIsmSupportMember).IsSupportMember();
		}
		
		void IIsmObject.RemoveFromModel()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).RemoveFromModel();
		}

		string IIsmObject.ErrorReportingTag(bool longTag)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).ErrorReportingTag(longTag);
		}

		bool IIsmObject.CopyShadowProperty(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).CopyShadowProperty(propertyName);
		}

		bool IIsmObject.CopyAllShadowProperties()
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).CopyAllShadowProperties();
		}

		bool IIsmObject.SupportsCommand(string command)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).SupportsCommand(command);
		}

		object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).Command(command, parameters.GetInterface());
		}

		/// <summary>
		/// otherObject is unwrapped through its IIsmObject.GetInterface, so the comparison runs
		/// entirely between Bentley objects. DifferencesFrom below works the same way.
		/// </summary>
		bool IIsmObject.EquivalentTo(IIsmObject otherObject)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).EquivalentTo(otherObject.GetInterface());
		}
				
		string IIsmObject.DifferencesFrom(IIsmObject otherObject)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).DifferencesFrom(otherObject.GetInterface());
		}

		/// <summary>
		/// The result is wrapped without a null test, as with SupportedProperties,
		/// DefinedProperties and DefinedCustomProperties.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
		{
			return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).StandardsCheck(skipChecks.GetInterface()));
		}

		void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).AssignToSubStructure(subStructure.GetInterface());
		}

		void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject) mIIsmSupportMember).RemoveFromSubStructure(subStructure.GetInterface());
		}
		
		object IIsmPropertyHolder.GetProperty(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).GetProperty(propertyName);
		}

		object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).GetPropertyOrDefault(propertyName, defaultValue);
		}

		void IIsmPropertyHolder.SetProperty(string propertyName, object value)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).SetProperty(propertyName, value);
		}

		bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).IsPropertySupported(propertyName);
		}

		bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).IsPropertyDefined(propertyName);
		}

		void IIsmPropertyHolder.ClearProperty(string propertyName)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).ClearProperty(propertyName);
		}
		
		IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
		{
			// The result is read once into a local and then tested, so the Bentley call runs a
			// single time, unlike the property getters above, which read twice.
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo Result = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).GetPropertyInfo(propertyName);
			if (Result == null)
			{
				return null;
			}
			return new CIIsmPropertyInfo(Result);
		}

		WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).SupportedProperties());
		}

		WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).DefinedProperties());
		}

		string IIsmPropertyHolder.GetUserValueString(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).GetUserValueString(propertyName);
		}

		void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).SetUserValueString(propertyName, userValue);
		}

		string IIsmPropertyHolder.GetCustomProperty(string propertyName)
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).GetCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).SetCustomProperty(propertyName, value);
		}

		void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).ClearCustomProperty(propertyName);
		}

		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).ClearAllCustomProperties();
		}

		WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new WellaNor.CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).DefinedCustomProperties());
		}

		void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder) mIIsmSupportMember).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}
		
		/// <summary>
		/// Each base interface declares its own GetInterface with its own return type, so there is
		/// one explicit overload per base interface. All of them return the same field, so
		/// unwrapping through any of them reaches the same Bentley object.
		/// </summary>
		[ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmMember IIsmMember.GetInterface()
		{
			return mIIsmSupportMember;
		}

		[ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
		{
			return mIIsmSupportMember;
		}

		[ComVisible(false)] Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
		{
			return mIIsmSupportMember;
		}

		/// <summary>
		/// Returns the wrapped Bentley object typed only as object, for callers that need the raw
		/// instance without naming its interface.
		/// </summary>
		[ComVisible(false)]
		public object GetOriginalObject()
		{
			return mIIsmSupportMember;
		}
	}
}
