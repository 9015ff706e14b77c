/*
 * Adapts objects from the Bentley ISM 5.0 API to the matching ZensaTia interfaces, one adapter
 * class per wrapped type: a circular grid line and a composite deck. Each adapter holds one
 * Bentley object from its constructor on and forwards every read, write and method call to it.
 * Before forwarding, it casts that object to the Bentley base interface that declares the member.
 * Bentley results that are objects or lists come back in new ZensaTia wrappers, and ZensaTia
 * arguments are unwrapped through their GetInterface methods. Apart from the grid line's cached
 * value wrappers, the adapters keep no state of their own.
 */
using System.Collections;
using System.Collections.Generic;
using ZensaTia;
using WellaNor;

namespace ZensaTia 
{ 
	/// <summary>
	/// ComVisible(false) keeps this class out of COM type libraries, so COM clients reach it only
	/// through the interfaces it implements.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible (false)]
	public class CIIsmCircularGridLine : ITypeCast, IIsmCircularGridLine, IIsmGridLine, IIsmSubObject, IIsmObject, IIsmPropertyHolder
	{
		/// <summary>
		/// The one wrapped Bentley grid line; every member below reads from or calls into it, and
		/// it is never reassigned after construction.
		/// </summary>
		Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine mIIsmCircularGridLine;
		/// <summary>
		/// These value wrappers are built once in the constructor and then returned unchanged, so
		/// repeated reads of, say, Radius give the same object instance.
		/// </summary>
		CIIsmCircularGridLine_EffectiveMaximumAngle mEffectiveMaximumAngle;
		CIIsmCircularGridLine_EffectiveMinimumAngle mEffectiveMinimumAngle;
		CIIsmCircularGridLine_MaximumAngle mMaximumAngle;
		CIIsmCircularGridLine_MinimumAngle mMinimumAngle;
		CIIsmCircularGridLine_Radius mRadius;
		CIIsmCircularGridLine_EndBubble mEndBubble;
		CIIsmCircularGridLine_StartBubble mStartBubble;
		CIIsmCircularGridLine_IsMajor mIsMajor;
		CIIsmCircularGridLine_StartBubbleOffset mStartBubbleOffset;
		CIIsmCircularGridLine_EndBubbleOffset mEndBubbleOffset;



		/// <summary>
		/// The incoming line is stored first and then handed to each value wrapper, so all of them
		/// act on the same Bentley object as the adapter itself.
		/// </summary>
		public CIIsmCircularGridLine (Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine IIsmCircularGridLine)
		{
			mIIsmCircularGridLine = IIsmCircularGridLine;

			mEffectiveMaximumAngle = new CIIsmCircularGridLine_EffectiveMaximumAngle(IIsmCircularGridLine);
			mEffectiveMinimumAngle = new CIIsmCircularGridLine_EffectiveMinimumAngle(IIsmCircularGridLine);
			mMaximumAngle = new CIIsmCircularGridLine_MaximumAngle(IIsmCircularGridLine);
			mMinimumAngle = new CIIsmCircularGridLine_MinimumAngle(IIsmCircularGridLine);
			mRadius = new CIIsmCircularGridLine_Radius(IIsmCircularGridLine);
			mEndBubble = new CIIsmCircularGridLine_EndBubble(IIsmCircularGridLine);
			mStartBubble = new CIIsmCircularGridLine_StartBubble(IIsmCircularGridLine);
			mIsMajor = new CIIsmCircularGridLine_IsMajor(IIsmCircularGridLine);
			mStartBubbleOffset = new CIIsmCircularGridLine_StartBubbleOffset(IIsmCircularGridLine);
			mEndBubbleOffset = new CIIsmCircularGridLine_EndBubbleOffset(IIsmCircularGridLine);

		}

		/// <summary>
		/// Each read returns a new wrapper, so two reads are never reference-equal. The Bentley Arc
		/// property is read twice per call, once for the null test and once to wrap it.
		/// </summary>
		IIsmCircularArc3D IIsmCircularGridLine.Arc
		{
			get 
			{
				if (mIIsmCircularGridLine.Arc == null)
					return null;
				else
					return new CIIsmCircularArc3D (mIIsmCircularGridLine.Arc);
			}
		}

		/// <summary>
		/// Returns the instance cached by the constructor and reads nothing from the Bentley object
		/// at this point.
		/// </summary>
		public INullableDouble EffectiveMaximumAngle
		{
			get 
			{
				return mEffectiveMaximumAngle;
			}
		}

		public	INullableDouble EffectiveMinimumAngle
		{
			get 
			{
				return mEffectiveMinimumAngle;
			}
		}

		/// <summary>
		/// IIsmCircularGridLine and IIsmGridLine each declare a Grid of a different type, so both
		/// are implemented explicitly. This one wraps the grid as a radial grid.
		/// </summary>
		IIsmRadialGrid IIsmCircularGridLine.Grid
		{
			get 
			{
				if (mIIsmCircularGridLine.Grid == null)
					return null;
				else
					return new CIIsmRadialGrid (mIIsmCircularGridLine.Grid);
			}
		}

		public	INullableDouble MaximumAngle
		{
			get 
			{
				return mMaximumAngle;
			}
		}

		public	INullableDouble MinimumAngle
		{
			get 
			{
				return mMinimumAngle;
			}
		}

		public INullableDouble Radius
		{
			get 
			{
				return mRadius;
			}
		}

		/// <summary>
		/// The cast picks the Curve declared on the Bentley IIsmGridLine; a null curve gives null
		/// rather than an empty wrapper.
		/// </summary>
		IIsmCurve3D IIsmGridLine.Curve
		{
			get 
			{
				if (((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mIIsmCircularGridLine).Curve == null)
					return null;
				else
					return new CIIsmCurve3D (((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mIIsmCircularGridLine).Curve);
			}
		}

		public INullableBool EndBubble
		{
			get 
			{
				return mEndBubble;
			}
		}

		/// <summary>
		/// Same underlying grid as the radial version above, but wrapped as a plain CIIsmGrid for
		/// callers that hold only an IIsmGridLine; null when the line has no grid.
		/// </summary>
		IIsmGrid IIsmGridLine.Grid
		{
			get 
			{
				if (mIIsmCircularGridLine.Grid == null)
					return null;
				else
					return new CIIsmGrid (((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mIIsmCircularGridLine).Grid);
			}
		}

		/// <summary>
		/// An enum cast keeps the numeric value, so a Bentley kind maps to whichever ZensaTia
		/// member has the same number, not the same name.
		/// </summary>
		IsmGridLineKind IIsmGridLine.GridLineKind
		{
			get 
			{
				return (IsmGridLineKind)((Bentley.Structural.Ism.Api_5_0.IIsmGridLine)mIIsmCircularGridLine).GridLineKind;
			}
		}

		public INullableBool StartBubble
		{
			get 
			{
				return mStartBubble;
			}
		}

		public INullableBool IsMajor
		{
			get 
			{
				return mIsMajor;
			}
		}

		public INullableDouble StartBubbleOffset
		{
			get 
			{
				return mStartBubbleOffset;
			}
		}

		public INullableDouble EndBubbleOffset
		{
			get 
			{
				return mEndBubbleOffset;
			}
		}

	/// <summary>
	/// Plain pass-through with no caching, so a change to the Bentley object shows up on the next
	/// read.
	/// </summary>
	public string Id
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).Id;
		}
	}

	public string ShortId
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).ShortId;
		}
	}

	public bool IsValid
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).IsValid;
		}
	}

	IIsmModel IIsmObject.Model
	{
		get 
		{
			if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).Model == null)
				return null;
			else
				return new CIIsmModel (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).Model);
		}
	}

	IsmObjectType IIsmObject.IsmType
	{
		get 
		{
			return (IsmObjectType)((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).IsmType;
		}
	}

	/// <summary>
	/// The setter writes straight to the Bentley object; nothing is validated or stored here.
	/// </summary>
	public string Name
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).Name;
		}
		set
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).Name = value;
		}
	}

	public bool IsSubObject
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).IsSubObject;
		}
	}

	/// <summary>
	/// The shadow object is wrapped as a generic CIIsmObject whatever its concrete Bentley type,
	/// and is null when the Bentley side reports none.
	/// </summary>
	IIsmObject IIsmObject.ShadowObject
	{
		get 
		{
			if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).ShadowObject == null)
				return null;
			else
				return new CIIsmObject (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).ShadowObject);
		}
	}

	/// <summary>
	/// A null list from the Bentley side stays null instead of becoming an empty wrapper list.
	/// </summary>
	IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
	{
		get 
		{
			if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).AssignedToSubStructures != null)
				return new CIList_IIsmSubStructure_ (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).AssignedToSubStructures);
			else
				return null;
		}
	}

	/// <summary>
	/// Public and typed as the circular grid line, unlike the explicit GetInterface overloads
	/// further down, which return the same object under base interface types.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine GetInterface()
	{
		return mIIsmCircularGridLine;
	}

	/// <summary>
	/// Forwards the tolerance unchanged; whatever the Bentley call decides is returned as the
	/// result.
	/// </summary>
	bool IIsmCircularGridLine.CopyShadowId(double tolerance)
	{
		return mIIsmCircularGridLine.CopyShadowId(tolerance);
	}

	void IIsmObject.RemoveFromModel()
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).RemoveFromModel();
	}

	string IIsmObject.ErrorReportingTag(bool longTag)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).ErrorReportingTag(longTag);
	}

	bool IIsmObject.CopyShadowProperty(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).CopyShadowProperty(propertyName);
	}

	bool IIsmObject.CopyAllShadowProperties()
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).CopyAllShadowProperties();
	}

	bool IIsmObject.SupportsCommand(string command)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).SupportsCommand(command);
	}

	/// <summary>
	/// parameters must be non-null, because its GetInterface is called to pass the unwrapped array.
	/// The Bentley result is returned without wrapping.
	/// </summary>
	object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).Command(command, parameters.GetInterface());
	}

	/// <summary>
	/// Compares Bentley objects, not adapters: otherObject is unwrapped through its IIsmObject
	/// GetInterface, so it must be non-null.
	/// </summary>
	bool IIsmObject.EquivalentTo(IIsmObject otherObject)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).EquivalentTo(otherObject.GetInterface());
	}

	string IIsmObject.DifferencesFrom(IIsmObject otherObject)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).DifferencesFrom(otherObject.GetInterface());
	}

	/// <summary>
	/// skipChecks is unwrapped and cast to IEnumerable&lt;string&gt;; a reference cast to an
	/// interface throws InvalidCastException if the unwrapped object does not implement it. The
	/// result is wrapped without a null test.
	/// </summary>
	IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
	{
		return new CIList_IIsmStandardsError_ (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
	}

	/// <summary>
	/// The ZensaTia substructure is unwrapped so that the Bentley object is assigned to the Bentley
	/// substructure; subStructure must be non-null.
	/// </summary>
	void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).AssignToSubStructure(subStructure.GetInterface());
	}

	void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCircularGridLine).RemoveFromSubStructure(subStructure.GetInterface());
	}

	/// <summary>
	/// Property values pass through as the Bentley object returns them, with no ZensaTia wrapping,
	/// unlike the object-typed properties above.
	/// </summary>
	object IIsmPropertyHolder.GetProperty(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).GetProperty(propertyName);
	}

	object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).GetPropertyOrDefault(propertyName, defaultValue);
	}

	void IIsmPropertyHolder.SetProperty(string propertyName, object value)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).SetProperty(propertyName, value);
	}

	bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).IsPropertySupported(propertyName);
	}

	bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).IsPropertyDefined(propertyName);
	}

	void IIsmPropertyHolder.ClearProperty(string propertyName)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).ClearProperty(propertyName);
	}

	/// <summary>
	/// A null result from the Bentley lookup is returned as null; any other result is wrapped in a
	/// new CIIsmPropertyInfo on each call.
	/// </summary>
	IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
	{
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo tmp;

		tmp = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).GetPropertyInfo(propertyName);

		if (tmp == null)
		{
			return null;
		}

		else
		{
			return  new CIIsmPropertyInfo(tmp);

		}
	}

	/// <summary>
	/// The Bentley list goes straight into a new CIList_string_ with no null test in between.
	/// </summary>
	IList_string_ IIsmPropertyHolder.SupportedProperties()
	{
		return new CIList_string_ (((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).SupportedProperties());
	}

	IList_string_ IIsmPropertyHolder.DefinedProperties()
	{
		return new CIList_string_ (((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).DefinedProperties());
	}

	string IIsmPropertyHolder.GetUserValueString(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).GetUserValueString(propertyName);
	}

	void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).SetUserValueString(propertyName, userValue);
	}

	string IIsmPropertyHolder.GetCustomProperty(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).GetCustomProperty(propertyName);
	}

	void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).SetCustomProperty(propertyName, value);
	}

	void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).ClearCustomProperty(propertyName);
	}

	void IIsmPropertyHolder.ClearAllCustomProperties()
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).ClearAllCustomProperties();
	}

	IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
	{
		return new CIList_string_ (((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).DefinedCustomProperties());
	}

	/// <summary>
	/// propertiesToKeep is unwrapped to its Bentley list before the call, so it must be non-null.
	/// </summary>
	void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCircularGridLine).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
	}

	/// <summary>
	/// These explicit overloads all return the same field; C# converts it to each base interface
	/// implicitly, so no cast is needed.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmGridLine IIsmGridLine.GetInterface()
	{
		return mIIsmCircularGridLine;
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
	{
		return mIIsmCircularGridLine;
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
	{
		return mIIsmCircularGridLine;
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
	{
		return mIIsmCircularGridLine;
	}

	/// <summary>
	/// Returns the wrapped Bentley object typed only as object.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public object GetOriginalObject()
	{
		return mIIsmCircularGridLine;
	}

	}

	/// <summary>
	/// Adapter for a Bentley composite deck, seen through the surface-member-material, material,
	/// object and property-holder interfaces. Unlike the grid line adapter, it caches nothing, and
	/// every member reads or writes the Bentley deck directly.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible (false)]
	public class CIIsmCompositeDeck : ITypeCast, IIsmCompositeDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
	{
		/// <summary>
		/// The single wrapped deck, set once by the constructor and used by every member.
		/// </summary>
		Bentley.Structural.Ism.Api_5_0.IIsmCompositeDeck mIIsmCompositeDeck;

		public CIIsmCompositeDeck (Bentley.Structural.Ism.Api_5_0.IIsmCompositeDeck IIsmCompositeDeck)
		{
			mIIsmCompositeDeck = IIsmCompositeDeck;
		}

	/// <summary>
	/// A new CIIsmConcrete is built on each read when the deck has concrete, so reads are not
	/// reference-equal; no concrete gives null.
	/// </summary>
	IIsmConcrete IIsmCompositeDeck.Concrete
	{
		get 
		{
			if (mIIsmCompositeDeck.Concrete == null)
				return null;
			else
				return new CIIsmConcrete (mIIsmCompositeDeck.Concrete);
		}
		// The assigned value is unwrapped with GetInterface before being stored on the Bentley
		// deck, so value must be non-null.
		set 
		{
			mIIsmCompositeDeck.Concrete =  value.GetInterface ();
		}
	}

	/// <summary>
	/// Same pattern as Concrete: a fresh wrapper on each read, and the setter unwraps a non-null
	/// value into the Bentley deck.
	/// </summary>
	IIsmSteelDeck IIsmCompositeDeck.SteelDeck
	{
		get 
		{
			if (mIIsmCompositeDeck.SteelDeck == null)
				return null;
			else
				return new CIIsmSteelDeck (mIIsmCompositeDeck.SteelDeck);
		}
		set 
		{
			mIIsmCompositeDeck.SteelDeck =  value.GetInterface ();
		}
	}

	/// <summary>
	/// The cast reaches the member declared on the Bentley surface member material interface; a
	/// null list stays null.
	/// </summary>
	IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
	{
		get 
		{
			if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmCompositeDeck).UsedBySurfaceMembers != null)
				return new CIList_IIsmSurfaceMember_ (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmCompositeDeck).UsedBySurfaceMembers);
			else
				return null;
		}
	}

	IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
	{
		get 
		{
			if (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmCompositeDeck).UsedBySurfaceMemberModifiers != null)
				return new CIList_IIsmSurfaceMemberModifier_ (((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmCompositeDeck).UsedBySurfaceMemberModifiers);
			else
				return null;
		}
	}

	/// <summary>
	/// Read live from the Bentley deck on every call.
	/// </summary>
	public bool IncludesThickness
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial)mIIsmCompositeDeck).IncludesThickness;
		}
	}

	public bool IsCurveMemberMaterial
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmCompositeDeck).IsCurveMemberMaterial;
		}
	}

	public bool IsSurfaceMemberMaterial
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmCompositeDeck).IsSurfaceMemberMaterial;
		}
	}

	public bool IsFeatureMaterial
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmCompositeDeck).IsFeatureMaterial;
		}
	}

	public string Id
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).Id;
		}
	}

	public string ShortId
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).ShortId;
		}
	}

	public bool IsValid
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).IsValid;
		}
	}

	IIsmModel IIsmObject.Model
	{
		get 
		{
			if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).Model == null)
				return null;
			else
				return new CIIsmModel (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).Model);
		}
	}

	/// <summary>
	/// Maps by numeric value across the two enums, the same as in the grid line adapter.
	/// </summary>
	IsmObjectType IIsmObject.IsmType
	{
		get 
		{
			return (IsmObjectType)((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).IsmType;
		}
	}

	public string Name
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).Name;
		}
		set
		{
			((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).Name = value;
		}
	}

	public bool IsSubObject
	{
		get 
		{
			return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).IsSubObject;
		}
	}

	IIsmObject IIsmObject.ShadowObject
	{
		get 
		{
			if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).ShadowObject == null)
				return null;
			else
				return new CIIsmObject (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).ShadowObject);
		}
	}

	IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
	{
		get 
		{
			if (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).AssignedToSubStructures != null)
				return new CIList_IIsmSubStructure_ (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).AssignedToSubStructures);
			else
				return null;
		}
	}

	/// <summary>
	/// Public typed accessor for the wrapped deck; the overloads near the end return the same
	/// object under base interface types.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public Bentley.Structural.Ism.Api_5_0.IIsmCompositeDeck GetInterface()
	{
		return mIIsmCompositeDeck;
	}

	/// <summary>
	/// Unlike the grid line's version, this takes no tolerance; it forwards straight to the deck's
	/// own CopyShadowId.
	/// </summary>
	bool IIsmCompositeDeck.CopyShadowId()
	{
		return mIIsmCompositeDeck.CopyShadowId();
	}

	/// <summary>
	/// Declared on the material interface, so the call goes through the Bentley IIsmMaterial cast.
	/// </summary>
	bool IIsmMaterial.CopyShadowIdByName()
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmMaterial)mIIsmCompositeDeck).CopyShadowIdByName();
	}

	void IIsmObject.RemoveFromModel()
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).RemoveFromModel();
	}

	string IIsmObject.ErrorReportingTag(bool longTag)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).ErrorReportingTag(longTag);
	}

	bool IIsmObject.CopyShadowProperty(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).CopyShadowProperty(propertyName);
	}

	bool IIsmObject.CopyAllShadowProperties()
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).CopyAllShadowProperties();
	}

	bool IIsmObject.SupportsCommand(string command)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).SupportsCommand(command);
	}

	object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).Command(command, parameters.GetInterface());
	}

	/// <summary>
	/// Like the grid line version, it unwraps otherObject and compares it with the underlying deck.
	/// </summary>
	bool IIsmObject.EquivalentTo(IIsmObject otherObject)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).EquivalentTo(otherObject.GetInterface());
	}

	string IIsmObject.DifferencesFrom(IIsmObject otherObject)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).DifferencesFrom(otherObject.GetInterface());
	}

	IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
	{
		return new CIList_IIsmStandardsError_ (((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
	}

	void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).AssignToSubStructure(subStructure.GetInterface());
	}

	void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmCompositeDeck).RemoveFromSubStructure(subStructure.GetInterface());
	}

	object IIsmPropertyHolder.GetProperty(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).GetProperty(propertyName);
	}

	object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).GetPropertyOrDefault(propertyName, defaultValue);
	}

	void IIsmPropertyHolder.SetProperty(string propertyName, object value)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).SetProperty(propertyName, value);
	}

	bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).IsPropertySupported(propertyName);
	}

	bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).IsPropertyDefined(propertyName);
	}

	void IIsmPropertyHolder.ClearProperty(string propertyName)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).ClearProperty(propertyName);
	}

	/// <summary>
	/// A missing property info stays null; otherwise it is wrapped anew on each call.
	/// </summary>
	IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
	{
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo tmp;

		tmp = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).GetPropertyInfo(propertyName);

		if (tmp == null)
		{
			return null;
		}

		else
		{
			return  new CIIsmPropertyInfo(tmp);

		}
	}

	IList_string_ IIsmPropertyHolder.SupportedProperties()
	{
		return new CIList_string_ (((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).SupportedProperties());
	}

	IList_string_ IIsmPropertyHolder.DefinedProperties()
	{
		return new CIList_string_ (((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).DefinedProperties());
	}

	string IIsmPropertyHolder.GetUserValueString(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).GetUserValueString(propertyName);
	}

	void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).SetUserValueString(propertyName, userValue);
	}

	string IIsmPropertyHolder.GetCustomProperty(string propertyName)
	{
		return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).GetCustomProperty(propertyName);
	}

	void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).SetCustomProperty(propertyName, value);
	}

	void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).ClearCustomProperty(propertyName);
	}

	void IIsmPropertyHolder.ClearAllCustomProperties()
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).ClearAllCustomProperties();
	}

	IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
	{
		return new CIList_string_ (((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).DefinedCustomProperties());
	}

	/// <summary>
	/// The ZensaTia list is unwrapped to its Bentley form first, so a null argument cannot be
	/// passed through.
	/// </summary>
	void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
	{
		((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmCompositeDeck).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
	}

	/// <summary>
	/// Each overload returns the same wrapped deck, giving callers of each ZensaTia interface the
	/// matching Bentley view.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial IIsmSurfaceMemberMaterial.GetInterface()
	{
		return mIIsmCompositeDeck;
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmMaterial IIsmMaterial.GetInterface()
	{
		return mIIsmCompositeDeck;
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
	{
		return mIIsmCompositeDeck;
	}

	[System.Runtime.InteropServices.ComVisible(false)]
	Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
	{
		return mIIsmCompositeDeck;
	}

	/// <summary>
	/// Returns the wrapped Bentley deck typed only as object.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public object GetOriginalObject()
	{
		return mIIsmCompositeDeck;
	}

	}
}
