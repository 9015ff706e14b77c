/*
 * Wraps one native rebar cage so it can be used through the ZensaTia interfaces, forwarding each
 * property and method to the single native reference stored by the constructor. Unlike the rebar
 * wrapper, it holds no helper objects. The bar list, model, shadow object, substructure list and
 * property info are each wrapped anew on each read, and a null native value is returned as null.
 * Wrapper arguments are unwrapped through GetInterface before forwarding, and the GetInterface
 * methods return the same native cage typed as each native interface. The cage links to its bars
 * through CIList_IIsmRebar_, and a rebar reaches its cage by building a CIIsmRebarCage.
 */
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Hidden from COM. Members implemented explicitly are reachable only through the interface
    /// types listed on the class, not through a CIIsmRebarCage reference.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmRebarCage : ITypeCast, IIsmRebarCage, IIsmObject, IIsmPropertyHolder
	{
		#region Variables

		/// <summary>
		/// The only state this wrapper holds. It is assigned once in the constructor and returned
		/// by every GetInterface method.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmRebarCage mIIsmRebarCage;

		#endregion Variables

		#region Constructor

		/// <summary>
		/// Creates public COM interface around native Bentley Structural interface
		/// </summary>
		/// <param name="IIsmRebarCage">Native interface to wrap</param>
        public CIIsmRebarCage(Bentley.Structural.Ism.Api_5_0.IIsmRebarCage IIsmRebarCage)
		{
			// Stored without a null check; nothing else is created here.
			this.mIIsmRebarCage = IIsmRebarCage;
		}
		#endregion Constructor


		#region Public functions

		/// <summary>
		/// Reads the native bar list twice, once to test for null and once to wrap it, and returns
		/// a new CIList_IIsmRebar_ on each read.
		/// </summary>
		IList_IIsmRebar_ IIsmRebarCage.Bars
		{
			get 
			{
				if (this.mIIsmRebarCage.Bars != null)
				{
					return new CIList_IIsmRebar_(this.mIIsmRebarCage.Bars);
				}
				// A cage with no native bar list reports null, not an empty list.
				return null;
			}
		}

		/// <summary>
		/// Identity values come straight from the native cage on every call, with nothing cached.
		/// </summary>
		public string Id
		{
			get 
			{
				return this.mIIsmRebarCage.Id;
			}
		}

		/// <summary>
		/// Shorter identifier, passed through unchanged.
		/// </summary>
		public string ShortId
		{
			get 
			{
				return this.mIIsmRebarCage.ShortId;
			}
		}

		/// <summary>
		/// Forwarded as is. No member of this class checks it before forwarding other calls.
		/// </summary>
		public bool IsValid
		{
			get 
			{
				return this.mIIsmRebarCage.IsValid;
			}
		}


        /// <summary>
        /// Builds a new CIIsmModel on every read; null passes through when the cage reports no
        /// model.
        /// </summary>
        ZensaTia.IIsmModel IIsmObject.Model
		{
			get 
			{
                if (this.mIIsmRebarCage.Model == null) { return null; }
                return new ZensaTia.CIIsmModel(this.mIIsmRebarCage.Model);
			}
		}

		/// <summary>
		/// The object type is returned without conversion.
		/// </summary>
		IsmObjectType IIsmObject.IsmType
		{
			get 
			{
				return this.mIIsmRebarCage.IsmType;
			}
		}
		/// <summary>
		/// Both get and set go straight to the native cage; it is the only writable property on
		/// this wrapper.
		/// </summary>
		public string Name
		{
			get 
			{
				return this.mIIsmRebarCage.Name;
			}
			set
			{
				this.mIIsmRebarCage.Name = value;
			}
		}
		
		/// <summary>
		/// Native flag returned unchanged.
		/// </summary>
		public bool IsSubObject
		{
			get 
			{
				return this.mIIsmRebarCage.IsSubObject;
			}
		}
        /// <summary>
        /// A non-null shadow is wrapped in the general CIIsmObject, not in a cage-specific wrapper.
        /// </summary>
        ZensaTia.IIsmObject IIsmObject.ShadowObject
		{
			get 
			{
				if (this.mIIsmRebarCage.ShadowObject == null) { return null; }
                return new ZensaTia.CIIsmObject(this.mIIsmRebarCage.ShadowObject);
			}
		}


        /// <summary>
        /// Same null-or-new-wrapper pattern as Bars, over the substructures the cage is assigned
        /// to.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get 
			{
				if (this.mIIsmRebarCage.AssignedToSubStructures != null)
				{
					return new CIList_IIsmSubStructure_(this.mIIsmRebarCage.AssignedToSubStructures);
				}
				return null;
			}
		}

		#endregion Public functions

        #region ComCrossoversMapsub (IIsmRebarCage.AssignToSubStructure to CIIsmSubObject
        /// <summary>
        /// The cage-specific overload forwards includeBars unchanged to the native two-argument
        /// call. The IIsmObject overload further down passes no such flag.
        /// </summary>
        void IIsmRebarCage.AssignToSubStructure(ZensaTia.IIsmSubStructure ismSubStructure, bool includeBars)
        {
            this.mIIsmRebarCage.AssignToSubStructure(ismSubStructure.GetInterface(), includeBars);
        }

        #endregion ComCrossoversMapsub (IIsmRebarCage.AssignToSubStructure to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.RemoveFromModel to CIIsmSubObject
		/// <summary>
		/// Forwards removal. This wrapper keeps its native reference afterwards, so later calls
		/// still go to that object.
		/// </summary>
		void IIsmObject.RemoveFromModel()
		{
			this.mIIsmRebarCage.RemoveFromModel();
		}
        #endregion ComCrossoversMapsub (IIsmObject.RemoveFromModel to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.ErrorReportingTag to CIIsmSubObject

		/// <summary>
		/// longTag passes through, and the native cage builds the text.
		/// </summary>
		string IIsmObject.ErrorReportingTag(bool longTag)
		{
            return this.mIIsmRebarCage.ErrorReportingTag(longTag);
		}

        #endregion ComCrossoversMapsub (IIsmObject.ErrorReportingTag to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.CopyShadowProperty to CIIsmSubObject

        /// <summary>
        /// Copies one named property from the shadow on the native side and returns its boolean
        /// result unchanged.
        /// </summary>
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return this.mIIsmRebarCage.CopyShadowProperty(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmObject.CopyShadowProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.CopyAllShadowProperties to CIIsmSubObject

        /// <summary>
        /// Copies every shadow property natively, with no arguments to unwrap.
        /// </summary>
        bool IIsmObject.CopyAllShadowProperties()
        {
            return this.mIIsmRebarCage.CopyAllShadowProperties();
        }

        #endregion ComCrossoversMapsub (IIsmObject.CopyAllShadowProperties to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.SupportsCommand to CIIsmSubObject

		/// <summary>
		/// Pairs with Command below, letting a caller test a command name first.
		/// </summary>
		bool IIsmObject.SupportsCommand(string command)
        {
            return this.mIIsmRebarCage.SupportsCommand(command);
        }

        #endregion ComCrossoversMapsub (IIsmObject.SupportsCommand to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.Command to CIIsmSubObject

		/// <summary>
		/// The WellaNor parameter array is unwrapped for the native call, and the result comes back
		/// as a raw native object, not wrapped.
		/// </summary>
		object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
		{
            return this.mIIsmRebarCage.Command(command, parameters.GetInterface());
		}

        #endregion ComCrossoversMapsub (IIsmObject.Command to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.EquivalentTo to CIIsmSubObject

        /// <summary>
        /// The other object is unwrapped through IIsmObject.GetInterface, so the native cage
        /// compares native objects and any ZensaTia object wrapper may be passed.
        /// </summary>
        bool IIsmObject.EquivalentTo(ZensaTia.IIsmObject otherObject)
        {
            return this.mIIsmRebarCage.EquivalentTo(otherObject.GetInterface());
        }

        #endregion ComCrossoversMapsub (IIsmObject.EquivalentTo to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.DifferencesFrom to CIIsmSubObject

        /// <summary>
        /// Unwraps the other object as EquivalentTo does and returns the native description string.
        /// </summary>
        string IIsmObject.DifferencesFrom(ZensaTia.IIsmObject otherObject)
        {
            return this.mIIsmRebarCage.DifferencesFrom(otherObject.GetInterface());
        }

        #endregion ComCrossoversMapsub (IIsmObject.DifferencesFrom to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.StandardsCheck to CIIsmSubObject

		/// <summary>
		/// The explicit cast turns the unwrapped skip list into IEnumerable&lt;string&gt; and
		/// throws InvalidCastException if it is not one. The result is wrapped without a null
		/// branch.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
		{
            return new CIList_IIsmStandardsError_(this.mIIsmRebarCage.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
		}

        #endregion ComCrossoversMapsub (IIsmObject.StandardsCheck to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.AssignToSubStructure to CIIsmSubObject

        /// <summary>
        /// The single-argument form from IIsmObject, with no bar flag; the substructure is
        /// unwrapped first.
        /// </summary>
        void IIsmObject.AssignToSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            this.mIIsmRebarCage.AssignToSubStructure(subStructure.GetInterface());
        }

        #endregion ComCrossoversMapsub (IIsmObject.AssignToSubStructure to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.RemoveFromSubStructure to CIIsmSubObject
        /// <summary>
        /// Unwraps the substructure and forwards removal; nothing is returned.
        /// </summary>
        void IIsmObject.RemoveFromSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            this.mIIsmRebarCage.RemoveFromSubStructure(subStructure.GetInterface());
        }

        #endregion ComCrossoversMapsub (IIsmObject.RemoveFromSubStructure to CIIsmSubObject


        #region ComCrossoversMapsub (IIsmPropertyHolder.GetProperty to CIIsmSubObject
        /// <summary>
        /// Returns the named native value as an object, without wrapping.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return this.mIIsmRebarCage.GetProperty(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.GetProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.GetPropertyOrDefault to CIIsmSubObject

        /// <summary>
        /// The default value goes to the native call as given, and the native side chooses between
        /// it and the stored value.
        /// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return this.mIIsmRebarCage.GetPropertyOrDefault(propertyName, defaultValue);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.GetPropertyOrDefault to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.SetProperty to CIIsmSubObject
        /// <summary>
        /// value is forwarded without unwrapping, so it should already be a native-compatible
        /// value.
        /// </summary>
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            this.mIIsmRebarCage.SetProperty(propertyName, value);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.SetProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.IsPropertySupported to CIIsmSubObject
        /// <summary>
        /// Whether the cage supports the named property at all.
        /// </summary>
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return this.mIIsmRebarCage.IsPropertySupported(propertyName);
        }
        #endregion ComCrossoversMapsub (IIsmPropertyHolder.IsPropertySupported to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.IsPropertyDefined to CIIsmSubObject

        /// <summary>
        /// Whether the named property currently holds a value on the cage.
        /// </summary>
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return this.mIIsmRebarCage.IsPropertyDefined(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.IsPropertyDefined to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.ClearProperty to CIIsmSubObject
        /// <summary>
        /// Clears the named property natively.
        /// </summary>
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            this.mIIsmRebarCage.ClearProperty(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.ClearProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.GetPropertyInfo to CIIsmSubObject
        /// <summary>
        /// Holding the native result in a local means the native lookup happens once per call.
        /// </summary>
        ZensaTia.IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo( string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = this.mIIsmRebarCage.GetPropertyInfo(propertyName);
            // null is returned when the native side has no info for the name.
            if (propertyInfo == null) { return null; }
            return new ZensaTia.CIIsmPropertyInfo(propertyInfo);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.GetPropertyInfo to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.SupportedProperties to CIIsmSubObject

		/// <summary>
		/// Wraps the native name list directly, giving a new CIList_string_ each call.
		/// </summary>
		WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
            return new WellaNor.CIList_string_(this.mIIsmRebarCage.SupportedProperties());
		}

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.SupportedProperties to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.DefinedProperties to CIIsmSubObject

		/// <summary>
		/// Same wrapping as SupportedProperties, over the names that currently hold values.
		/// </summary>
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
            return new WellaNor.CIList_string_(this.mIIsmRebarCage.DefinedProperties());
		}

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.DefinedProperties to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.GetUserValueString to CIIsmSubObject

        /// <summary>
        /// Returns the native user-value string unchanged.
        /// </summary>
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return this.mIIsmRebarCage.GetUserValueString(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.GetUserValueString to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.SetUserValueString to CIIsmSubObject

        /// <summary>
        /// Forwards the name and user string without checks.
        /// </summary>
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            this.mIIsmRebarCage.SetUserValueString(propertyName, userValue);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.SetUserValueString to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.GetCustomProperty to CIIsmSubObject

        /// <summary>
        /// String-valued custom properties, kept apart from the object-valued GetProperty family.
        /// </summary>
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return this.mIIsmRebarCage.GetCustomProperty(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.GetCustomProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.SetCustomProperty to CIIsmSubObject

        /// <summary>
        /// Name and value go to the native cage unchanged.
        /// </summary>
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            this.mIIsmRebarCage.SetCustomProperty(propertyName, value);

        }
        #endregion ComCrossoversMapsub (IIsmPropertyHolder.SetCustomProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.ClearCustomProperty to CIIsmSubObject
        /// <summary>
        /// Clears one custom property by name.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            this.mIIsmRebarCage.ClearCustomProperty(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.ClearCustomProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.ClearAllCustomProperties to CIIsmSubObject

        /// <summary>
        /// Clears every custom property on the cage.
        /// </summary>
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            this.mIIsmRebarCage.ClearAllCustomProperties();
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.ClearAllCustomProperties to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.DefinedCustomProperties to CIIsmSubObject

		/// <summary>
		/// Wraps the native custom-name list in a new CIList_string_.
		/// </summary>
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
            return new WellaNor.CIList_string_(this.mIIsmRebarCage.DefinedCustomProperties());
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.DefinedCustomProperties to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.ClearCustomPropertiesExcept to CIIsmSubObject

		/// <summary>
		/// The keep-list is unwrapped through GetInterface before forwarding, with no null branch.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
		{
			this.mIIsmRebarCage.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}

		#endregion ComCrossoversMapsub (IIsmPropertyHolder.ClearCustomPropertiesExcept to CIIsmSubObject

		#region GetInterface
        /// <summary>
        /// There is no IIsmSubObject version here, matching the interfaces on the class. Each typed
        /// GetInterface returns the same native cage and relies on the native cage interface
        /// converting implicitly to that base.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() 
		{
			return this.mIIsmRebarCage;
		}

        /// <summary>
        /// Property-holder view of the same native cage.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() 
		{
			return this.mIIsmRebarCage;
		}

        /// <summary>
        /// Public and typed as the native cage, for code holding a CIIsmRebarCage that needs the
        /// native object without a cast.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmRebarCage GetInterface()
		{
			return this.mIIsmRebarCage;
		}

        /// <summary>
        /// The same reference typed as object, for callers that do not know the native type.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return this.mIIsmRebarCage;
        }

		#endregion GetInterface
	}
}
