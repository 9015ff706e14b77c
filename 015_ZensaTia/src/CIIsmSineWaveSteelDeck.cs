/*
 * Wraps one sine-wave steel deck object from the underlying structural library so it can be used
 * through the ZensaTia and WellaNor interfaces. The constructor stores that object and builds one
 * wrapper per nullable dimension and for the deck kind, all sharing the stored reference, and
 * these wrappers are returned unchanged on every read. The other getters and methods forward to
 * the stored object. Object and list results are wrapped in a new ZensaTia or WellaNor wrapper on
 * each call, with null checks only where written. Wrapper arguments are unwrapped with
 * GetInterface before being passed on, and the GetInterface overloads return the stored object
 * typed as each base interface.
 */
namespace ZensaTia
{
	/// <summary>
	/// IsmSineWaveSteelDeck represents a corrugated profile steel sheet.
	/// </summary>
	[System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmSineWaveSteelDeck : ZensaTia.ITypeCast, ZensaTia.IIsmSineWaveSteelDeck
	{
		// Managed data
		private Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck mIIsmSineWaveSteelDeck;
		/// <summary>
		/// Each of these wrappers is built once in the constructor from the same stored object, so
		/// repeated reads of Depth, Thickness and the other dimensions return the same instance
		/// rather than a copy of the value.
		/// </summary>
		private CIIsmSineWaveSteelDeck_Depth mDepth;
		private CIIsmSineWaveSteelDeck_Thickness mThickness;
		private CIIsmSineWaveSteelDeck_WaveLength mWaveLength;
		private CIIsmSineWaveSteelDeck_CoverageWidth mCoverageWidth;
		private CIIsmSineWaveSteelDeck_OverlapWidth mOverlapWidth;
		private CIIsmSineWaveSteelDeck_SheetWidth mSheetWidth;
		private CIIsmSineWaveSteelDeck_DeckKind mDeckKind;

		// Constructor
		public CIIsmSineWaveSteelDeck( Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck IIsmSineWaveSteelDeck )
		{
			// No null check is made here, and the wrapper constructors below receive the same
			// reference, whatever it is.
			mIIsmSineWaveSteelDeck = IIsmSineWaveSteelDeck;
			mDepth = new CIIsmSineWaveSteelDeck_Depth(IIsmSineWaveSteelDeck);
			mThickness = new CIIsmSineWaveSteelDeck_Thickness(IIsmSineWaveSteelDeck);
			mWaveLength = new CIIsmSineWaveSteelDeck_WaveLength(IIsmSineWaveSteelDeck);
			mCoverageWidth = new CIIsmSineWaveSteelDeck_CoverageWidth(IIsmSineWaveSteelDeck);
			mOverlapWidth = new CIIsmSineWaveSteelDeck_OverlapWidth(IIsmSineWaveSteelDeck);
			mSheetWidth = new CIIsmSineWaveSteelDeck_SheetWidth(IIsmSineWaveSteelDeck);
			mDeckKind = new CIIsmSineWaveSteelDeck_DeckKind(IIsmSineWaveSteelDeck);
		}

		// Managed properties
		public WellaNor.INullableDouble Depth{ get{return mDepth;} }
		public WellaNor.INullableDouble Thickness{ get{return mThickness;} }
		public WellaNor.INullableDouble WaveLength{ get{return mWaveLength;} }
		public WellaNor.INullableDouble CoverageWidth{ get{return mCoverageWidth;} }
		/// <summary>
		/// Explicit implementation, so Profile is reachable only through an IIsmSteelDeck
		/// reference; the underlying Profile is read twice, once for the null test and once to
		/// build the wrapper, and each call yields a new CIIsmCurve2D.
		/// </summary>
		ZensaTia.IIsmCurve2D IIsmSteelDeck.Profile
		{
			get
			{
				if (mIIsmSineWaveSteelDeck.Profile == null)
				{
					return null;
				}
				else
				{
					return new CIIsmCurve2D(mIIsmSineWaveSteelDeck.Profile);
				}
			}
		}
		public WellaNor.INullableDouble OverlapWidth{ get{return mOverlapWidth;} }
		public WellaNor.INullableDouble SheetWidth{ get{return mSheetWidth;} }
		/// <summary>
		/// DeckKind, like the dimensions above, goes out through a wrapper built once in the
		/// constructor, not as a plain enum value.
		/// </summary>
		public ZensaTia.INullableIsmSteelDeckKind DeckKind{ get{return mDeckKind;} }
		/// <summary>
		/// A null list from the stored object is passed on as null rather than as an empty wrapper;
		/// otherwise a fresh CIList_IIsmCompositeDeck_ is built on every read, so two reads do not
		/// give the same reference.
		/// </summary>
		ZensaTia.IList_IIsmCompositeDeck_ IIsmSteelDeck.UsedByCompositeDecks
		{
			get
			{
				if (mIIsmSineWaveSteelDeck.UsedByCompositeDecks != null)
				{
					return new CIList_IIsmCompositeDeck_(mIIsmSineWaveSteelDeck.UsedByCompositeDecks);
				}
				else
				{
					return null;
				}
			}
		}
		/// <summary>
		/// Same null rule and per-read wrapping as UsedByCompositeDecks, but reachable only through
		/// an IIsmSurfaceMemberMaterial reference.
		/// </summary>
		ZensaTia.IList_IIsmSurfaceMember_ IIsmSurfaceMemberMaterial.UsedBySurfaceMembers
		{
			get
			{
				if (mIIsmSineWaveSteelDeck.UsedBySurfaceMembers != null)
				{
					return new CIList_IIsmSurfaceMember_(mIIsmSineWaveSteelDeck.UsedBySurfaceMembers);
				}
				else
				{
					return null;
				}
			}
		}
		ZensaTia.IList_IIsmSurfaceMemberModifier_ IIsmSurfaceMemberMaterial.UsedBySurfaceMemberModifiers
		{
			get
			{
				if (mIIsmSineWaveSteelDeck.UsedBySurfaceMemberModifiers != null)
				{
					return new CIList_IIsmSurfaceMemberModifier_(mIIsmSineWaveSteelDeck.UsedBySurfaceMemberModifiers);
				}
				else
				{
					return null;
				}
			}
		}
		/// <summary>
		/// These flags are read from the stored object on every access and never cached, so they
		/// follow any change there.
		/// </summary>
		public bool IncludesThickness{ get{return mIIsmSineWaveSteelDeck.IncludesThickness;} }
		public bool IsCurveMemberMaterial{ get{return mIIsmSineWaveSteelDeck.IsCurveMemberMaterial;} }
		public bool IsSurfaceMemberMaterial{ get{return mIIsmSineWaveSteelDeck.IsSurfaceMemberMaterial;} }
		public bool IsFeatureMaterial{ get{return mIIsmSineWaveSteelDeck.IsFeatureMaterial;} }

		// Unmanaged code for managed interface IIsmObject
		public string Id{ get{return mIIsmSineWaveSteelDeck.Id;} }
		public string ShortId{ get{return mIIsmSineWaveSteelDeck.ShortId;} }
		public bool IsValid{ get{return mIIsmSineWaveSteelDeck.IsValid;} }
		/// <summary>
		/// A new CIIsmModel is built per read, so two reads of Model are different wrapper
		/// instances even when the stored model is the same.
		/// </summary>
		ZensaTia.IIsmModel IIsmObject.Model
		{
			get
			{
				if (mIIsmSineWaveSteelDeck.Model == null)
				{
					return null;
				}
				else
				{
					return new CIIsmModel(mIIsmSineWaveSteelDeck.Model);
				}
			}
		}
		/// <summary>
		/// IsmType is returned without conversion, which needs the global::Bentley.Structural.Ism.Api_5_0.IsmObjectType values to
		/// line up with those of the wrapped library's type.
		/// </summary>
		global::Bentley.Structural.Ism.Api_5_0.IsmObjectType IIsmObject.IsmType{ get{return mIIsmSineWaveSteelDeck.IsmType;} }
		/// <summary>
		/// The setter writes straight through and nothing is kept in this class, so this Name and
		/// the stored object's Name cannot drift apart.
		/// </summary>
		public string Name
		{
			get
			{
				return mIIsmSineWaveSteelDeck.Name;
			}
			set
			{
				mIIsmSineWaveSteelDeck.Name = value;
			}
		}
		public bool IsSubObject{ get{return mIIsmSineWaveSteelDeck.IsSubObject;} }
		/// <summary>
		/// The shadow object is wrapped as a CIIsmObject regardless of its runtime type, so callers
		/// get only the IIsmObject view of it.
		/// </summary>
		ZensaTia.IIsmObject IIsmObject.ShadowObject
		{
			get
			{
				if (mIIsmSineWaveSteelDeck.ShadowObject == null)
				{
					return null;
				}
				else
				{
					return new CIIsmObject(mIIsmSineWaveSteelDeck.ShadowObject);
				}
			}
		}
		ZensaTia.IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get
			{
				if (mIIsmSineWaveSteelDeck.AssignedToSubStructures != null)
				{
					return new CIList_IIsmSubStructure_(mIIsmSineWaveSteelDeck.AssignedToSubStructures);
				}
				else
				{
					return null;
				}
			}
		}

		// Unmanaged interface details
		
		// Get interface to underlying object ---------------------------------------
		[System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmSineWaveSteelDeck GetInterface()
			{return mIIsmSineWaveSteelDeck;}

		// Unmanaged code for interface IIsmSineWaveSteelDeck
		bool IIsmSineWaveSteelDeck.CopyShadowId( double distanceTolerance, double thicknessTolerance )
		{
			return mIIsmSineWaveSteelDeck.CopyShadowId(distanceTolerance, thicknessTolerance);
		}

		// Unmanaged code for interface IIsmParametricSteelDeck
		bool IIsmParametricSteelDeck.GetStandardDeckDimensions(out double depth, out double topHorizontalWidth, out double diagonalWidth, out double bottomHorizontalWidth)
		{
			// The out values are written by the stored object directly, so whatever it leaves in
			// them when returning false is what the caller sees.
			return mIIsmSineWaveSteelDeck.GetStandardDeckDimensions(out depth, out topHorizontalWidth, out diagonalWidth, out bottomHorizontalWidth);
		}
		bool IIsmParametricSteelDeck.GetSineWaveDeckDimensions(out double depth, out double waveLength)
		{
			return mIIsmSineWaveSteelDeck.GetSineWaveDeckDimensions(out depth, out waveLength);
		}

		// Unmanaged code for interface IIsmMaterial
		bool IIsmMaterial.CopyShadowIdByName()
		{
			return mIIsmSineWaveSteelDeck.CopyShadowIdByName();
		}

		// Unmanaged code for interface IIsmObject
		void IIsmObject.RemoveFromModel()
		{
			mIIsmSineWaveSteelDeck.RemoveFromModel();
		}
		string IIsmObject.ErrorReportingTag( bool longTag )
		{
			return mIIsmSineWaveSteelDeck.ErrorReportingTag(longTag);
		}
		bool IIsmObject.CopyShadowProperty( string propertyName )
		{
			return mIIsmSineWaveSteelDeck.CopyShadowProperty(propertyName);
		}
		bool IIsmObject.CopyAllShadowProperties()
		{
			return mIIsmSineWaveSteelDeck.CopyAllShadowProperties();
		}
		bool IIsmObject.SupportsCommand( string command )
		{
			return mIIsmSineWaveSteelDeck.SupportsCommand(command);
		}
		/// <summary>
		/// parameters is unwrapped with GetInterface before the call, so a null argument throws
		/// NullReferenceException here instead of reaching the stored object.
		/// </summary>
		object IIsmObject.Command( string command, WellaNor.Object_Array parameters )
		{
			return mIIsmSineWaveSteelDeck.Command(command, parameters.GetInterface());
		}
		/// <summary>
		/// otherObject is unwrapped, so the comparison runs between the stored objects, not between
		/// wrappers; DifferencesFrom below follows the same rule, and a null argument throws in
		/// both.
		/// </summary>
		bool IIsmObject.EquivalentTo( ZensaTia.IIsmObject otherObject )
		{
			return mIIsmSineWaveSteelDeck.EquivalentTo(otherObject.GetInterface());
		}
		string IIsmObject.DifferencesFrom( ZensaTia.IIsmObject otherObject )
		{
			return mIIsmSineWaveSteelDeck.DifferencesFrom(otherObject.GetInterface());
		}
		ZensaTia.IList_IIsmStandardsError_ IIsmObject.StandardsCheck( WellaNor.IEnumerable_string_ skipChecks )
		{
			// The unwrapped skipChecks is cast to IEnumerable<string>, which throws
			// InvalidCastException if it is not one; the returned list is wrapped without the null
			// check that GetPropertyInfo applies.
			return new ZensaTia.CIList_IIsmStandardsError_(mIIsmSineWaveSteelDeck.StandardsCheck((System.Collections.Generic.IEnumerable<string>)skipChecks.GetInterface()));
		}
		/// <summary>
		/// subStructure is unwrapped first, so a null argument throws NullReferenceException before
		/// the stored object is reached; RemoveFromSubStructure below behaves the same way.
		/// </summary>
		void IIsmObject.AssignToSubStructure( ZensaTia.IIsmSubStructure subStructure )
		{
			mIIsmSineWaveSteelDeck.AssignToSubStructure(subStructure.GetInterface());
		}
		void IIsmObject.RemoveFromSubStructure( ZensaTia.IIsmSubStructure subStructure )
		{
			mIIsmSineWaveSteelDeck.RemoveFromSubStructure(subStructure.GetInterface());
		}

		// Unmanaged code for interface IIsmPropertyHolder
		object IIsmPropertyHolder.GetProperty( string propertyName )
		{
			// GetProperty and GetPropertyOrDefault return the stored object's value as is, with no
			// wrapping, unlike the info and list methods further down.
			return mIIsmSineWaveSteelDeck.GetProperty(propertyName);
		}
		object IIsmPropertyHolder.GetPropertyOrDefault( string propertyName, object defaultValue )
		{
			return mIIsmSineWaveSteelDeck.GetPropertyOrDefault(propertyName, defaultValue);
		}
		void IIsmPropertyHolder.SetProperty( string propertyName, object value )
		{
			mIIsmSineWaveSteelDeck.SetProperty(propertyName, value);
		}
		bool IIsmPropertyHolder.IsPropertySupported( string propertyName )
		{
			return mIIsmSineWaveSteelDeck.IsPropertySupported(propertyName);
		}
		bool IIsmPropertyHolder.IsPropertyDefined( string propertyName )
		{
			return mIIsmSineWaveSteelDeck.IsPropertyDefined(propertyName);
		}
		void IIsmPropertyHolder.ClearProperty( string propertyName )
		{
			mIIsmSineWaveSteelDeck.ClearProperty(propertyName);
		}
		ZensaTia.IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo( string propertyName )
		{
			// Among the property-holder methods, only this one checks its result for null before
			// wrapping, so a missing property info comes back as null.
			Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo temp_result = mIIsmSineWaveSteelDeck.GetPropertyInfo(propertyName);
			if (temp_result == null)
			{
				return null;
			}
			else
			{
				return new ZensaTia.CIIsmPropertyInfo(temp_result);
			}
		}
		WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
			// The string lists are wrapped without a null check, so a null from the stored object
			// goes to the CIList_string_ constructor unchanged; DefinedProperties and
			// DefinedCustomProperties do the same.
			return new WellaNor.CIList_string_(mIIsmSineWaveSteelDeck.SupportedProperties());
		}
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
			return new WellaNor.CIList_string_(mIIsmSineWaveSteelDeck.DefinedProperties());
		}
		string IIsmPropertyHolder.GetUserValueString( string propertyName )
		{
			return mIIsmSineWaveSteelDeck.GetUserValueString(propertyName);
		}
		void IIsmPropertyHolder.SetUserValueString( string propertyName, string userValue )
		{
			mIIsmSineWaveSteelDeck.SetUserValueString(propertyName, userValue);
		}
		string IIsmPropertyHolder.GetCustomProperty( string propertyName )
		{
			return mIIsmSineWaveSteelDeck.GetCustomProperty(propertyName);
		}
		void IIsmPropertyHolder.SetCustomProperty( string propertyName, string value )
		{
			mIIsmSineWaveSteelDeck.SetCustomProperty(propertyName, value);
		}
		void IIsmPropertyHolder.ClearCustomProperty( string propertyName )
		{
			mIIsmSineWaveSteelDeck.ClearCustomProperty(propertyName);
		}
		void IIsmPropertyHolder.ClearAllCustomProperties()
		{
			mIIsmSineWaveSteelDeck.ClearAllCustomProperties();
		}
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
			return new WellaNor.CIList_string_(mIIsmSineWaveSteelDeck.DefinedCustomProperties());
		}
		void IIsmPropertyHolder.ClearCustomPropertiesExcept( WellaNor.IList_string_ propertiesToKeep )
		{
			// propertiesToKeep is unwrapped before the call, so a null argument throws here and no
			// custom property is cleared.
			mIIsmSineWaveSteelDeck.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}
		
		// Get interface to underlying object ---------------------------------------
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmParametricSteelDeck ZensaTia.IIsmParametricSteelDeck.GetInterface()
			{return mIIsmSineWaveSteelDeck;}

		// Get interface to underlying object ---------------------------------------
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSteelDeck ZensaTia.IIsmSteelDeck.GetInterface()
			{return mIIsmSineWaveSteelDeck;}

		// Get interface to underlying object ---------------------------------------
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial ZensaTia.IIsmSurfaceMemberMaterial.GetInterface()
			{return mIIsmSineWaveSteelDeck;}

		// Get interface to underlying object ---------------------------------------
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmMaterial ZensaTia.IIsmMaterial.GetInterface()
			{return mIIsmSineWaveSteelDeck;}

		// Get interface to underlying object ---------------------------------------
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject ZensaTia.IIsmObject.GetInterface()
			{return mIIsmSineWaveSteelDeck;}

		// Get interface to underlying object ---------------------------------------
		[System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder ZensaTia.IIsmPropertyHolder.GetInterface()
			{return mIIsmSineWaveSteelDeck;}

		// Get interface to underlying object ---------------------------------------
		[System.Runtime.InteropServices.ComVisible(false)]
		public object GetOriginalObject()
			{return mIIsmSineWaveSteelDeck;}
	}
}
