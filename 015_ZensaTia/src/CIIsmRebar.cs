/*
 * Wraps one native Api_5_0 rebar so it can be used through the ZensaTia and WellaNor interface
 * types, forwarding each property and method call to that one stored native reference. The
 * constructor builds seven helper objects from the same native rebar, and the nullable-typed
 * properties hand out those same helpers on every read. Related objects such as the material,
 * cage, model, shadow object and the member or substructure lists are instead wrapped anew on each
 * read, after a null check. Wrapper arguments are turned back into native objects through their
 * GetInterface before a call is forwarded. The GetInterface group at the end returns the same
 * native reference, typed as each native interface this class stands in for.
 */
using System.Collections.Generic;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Hidden from COM. Most members below are explicit interface implementations, so callers reach
    /// them only through a variable typed as IIsmRebar, IIsmObject, IIsmSubObject or
    /// IIsmPropertyHolder, not through a CIIsmRebar reference.
    /// </summary>
    [System.Runtime.InteropServices.ComVisible(false)]
	public class CIIsmRebar : ITypeCast, IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
	{
		#region Variables

		/// <summary>
		/// The one native rebar that every member forwards to. It is assigned only in the
		/// constructor, so the helpers and every GetInterface method refer to this same instance
		/// for the life of the wrapper.
		/// </summary>
		private Bentley.Structural.Ism.Api_5_0.IIsmRebar mIIsmRebar;
		/// <summary>
		/// This field and the six after it hold helper objects for the nullable-typed properties.
		/// Each is built once from the same native rebar, and the same instance is returned on
		/// every read, so a caller's reference to it stays stable.
		/// </summary>
		private ZensaTia.CIIsmRebar_CustomStartHookRadius mCustomStartHookRadius;
		private ZensaTia.CIIsmRebar_CustomEndHookRadius mCustomEndHookRadius;
		private ZensaTia.CIIsmRebar_CustomStartHookExtension mCustomStartHookExtension;
		private ZensaTia.CIIsmRebar_CustomEndHookExtension mCustomEndHookExtension;
		private ZensaTia.CIIsmRebar_Use mUse;
		private ZensaTia.CIIsmRebar_StartHook mStartHook;
		private ZensaTia.CIIsmRebar_EndHook mEndHook;

		#endregion Variables

		#region Constructor

		/// <summary>
		/// Creates public COM interface around native Bentley Structural interface
		/// </summary>
		/// <param name="IIsmRebar">Native interface to wrap</param>
        public CIIsmRebar(Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar)
		{
			// No null check is made on the argument. The helpers below receive the constructor
			// argument itself, so they and this field point at one native object.
			this.mIIsmRebar = IIsmRebar;
            // The helpers are created eagerly. Constructing a CIIsmRebar therefore always
            // allocates all seven, even if none of their properties is ever read.
            this.mCustomStartHookRadius = new ZensaTia.CIIsmRebar_CustomStartHookRadius(IIsmRebar);
            this.mCustomEndHookRadius = new ZensaTia.CIIsmRebar_CustomEndHookRadius(IIsmRebar);
            this.mCustomStartHookExtension = new ZensaTia.CIIsmRebar_CustomStartHookExtension(IIsmRebar);
            this.mCustomEndHookExtension = new ZensaTia.CIIsmRebar_CustomEndHookExtension(IIsmRebar);
            this.mUse = new ZensaTia.CIIsmRebar_Use(IIsmRebar);
            this.mStartHook = new ZensaTia.CIIsmRebar_StartHook(IIsmRebar);
            this.mEndHook = new ZensaTia.CIIsmRebar_EndHook(IIsmRebar);
        }
		#endregion Constructor


		#region Public functions

		/// <summary>
		/// The getter reads the native list twice, once for the null test and once to wrap it. It
		/// returns a new CIList_double_ on every read, so two reads never give the same wrapper
		/// object.
		/// </summary>
		WellaNor.IList_double_ IIsmRebar.CustomBendRadii
		{
			get 
			{
				if (this.mIIsmRebar.CustomBendRadii != null)
				{
					return new WellaNor.CIList_double_(this.mIIsmRebar.CustomBendRadii);
				}
				// A missing native list is reported as null rather than as an empty wrapper.
				return null;
			}
            set 
			{
				// The WellaNor list is unwrapped with GetInterface and assigned to the native
				// rebar. Unlike the getter there is no null branch here, so value is expected to
				// be a real list wrapper.
				this.mIIsmRebar.CustomBendRadii = value.GetInterface();
			}
		}
		/// <summary>
		/// Returns the shared helper built in the constructor rather than a double, so reading or
		/// clearing the optional radius goes through that helper. The property itself has no
		/// setter.
		/// </summary>
		public WellaNor.INullableDouble CustomStartHookRadius
		{
			get
			{
                return this.mCustomStartHookRadius;
			}
		}

		/// <summary>
		/// Same arrangement as the start radius, using the end-hook helper; it is read-only at this
		/// level.
		/// </summary>
		public WellaNor.INullableDouble CustomEndHookRadius
		{
			get
			{
                return this.mCustomEndHookRadius;
			}
		}

		/// <summary>
		/// Returns the helper for the start extension. Callers change the value through that
		/// object, since this property cannot be assigned.
		/// </summary>
		public WellaNor.INullableDouble CustomStartHookExtension
		{
			get
			{
                return this.mCustomStartHookExtension;
			}
		}

		/// <summary>
		/// Read-only access to the end-extension helper, which is created once per wrapper.
		/// </summary>
		public WellaNor.INullableDouble CustomEndHookExtension
		{
			get
			{
                return this.mCustomEndHookExtension;
			}
		}
        /// <summary>
        /// Each read wraps the native material in a new CIIsmRebarMaterial. When no material is
        /// set, null is passed through.
        /// </summary>
        ZensaTia.IIsmRebarMaterial IIsmRebar.Material
		{
			get 
			{
                if (this.mIIsmRebar.Material == null) { return null; }
                return new ZensaTia.CIIsmRebarMaterial(this.mIIsmRebar.Material);
			}
			set 
			{
				// Unwraps the ZensaTia material to its native form before assigning; there is no
				// null branch on value.
				this.mIIsmRebar.Material = value.GetInterface();
			}
		}
		
		/// <summary>
		/// Exposes the shared use helper. Like the hook properties, the object returned never
		/// changes for this wrapper.
		/// </summary>
		public ZensaTia.INullableIsmRebarUse Use
		{
			get
			{
                return this.mUse;
			}
		}
		/// <summary>
		/// Each read creates a new CIIsmRebarCage around the native cage, so going from a rebar to
		/// its cage yields a different wrapper object every time.
		/// </summary>
		ZensaTia.IIsmRebarCage IIsmRebar.Cage
		{
			get 
			{
                if (this.mIIsmRebar.Cage == null) { return null; }
                return new ZensaTia.CIIsmRebarCage(this.mIIsmRebar.Cage);
			}
			set 
			{
				// The cage wrapper is unwrapped through its GetInterface and assigned natively,
				// with no null branch.
				this.mIIsmRebar.Cage = value.GetInterface();
			}
		}

		/// <summary>
		/// A read-only list view through this interface. Membership is changed through AddMember
		/// and RemoveMember further down, not through this property.
		/// </summary>
		IList_IIsmSpanningMember_ IIsmRebar.Members
		{
			get 
			{
				if (this.mIIsmRebar.Members != null)
				{
					return new CIList_IIsmSpanningMember_(this.mIIsmRebar.Members);
				}
				return null;
			}
		}

		/// <summary>
		/// Shared start-hook helper, created in the constructor and returned unchanged on every
		/// read.
		/// </summary>
		public ZensaTia.INullableIsmRebarHook StartHook
		{
			get
			{
                return this.mStartHook;
			}
		}

		/// <summary>
		/// Shared end-hook helper; like the start hook, it has no setter at this level.
		/// </summary>
		public ZensaTia.INullableIsmRebarHook EndHook
		{
			get
			{
                return this.mEndHook;
			}
		}

		/// <summary>
		/// Read straight from the native rebar with no caching, so the value reflects the native
		/// state at each call.
		/// </summary>
		public string Id
		{
			get 
			{
				return this.mIIsmRebar.Id;
			}
		}

		public string ShortId
		{
			get 
			{
				return this.mIIsmRebar.ShortId;
			}
		}

		/// <summary>
		/// Passed through as the native side reports it. Nothing in this class consults it before
		/// forwarding other calls.
		/// </summary>
		public bool IsValid
		{
			get 
			{
				return this.mIIsmRebar.IsValid;
			}
		}


        /// <summary>
        /// Wraps the native model in a new CIIsmModel on each read, and returns null when the rebar
        /// reports no model.
        /// </summary>
        ZensaTia.IIsmModel IIsmObject.Model
		{
			get 
			{
                if (this.mIIsmRebar.Model == null) { return null; }
                return new ZensaTia.CIIsmModel(this.mIIsmRebar.Model);
			}
		}

		/// <summary>
		/// The type value is returned as the native property gives it, without conversion.
		/// </summary>
		IsmObjectType IIsmObject.IsmType
		{
			get 
			{
				return this.mIIsmRebar.IsmType;
			}
		}
		/// <summary>
		/// Name is the only string property here that can be written; Id and ShortId are read-only.
		/// </summary>
		public string Name
		{
			get 
			{
				return this.mIIsmRebar.Name;
			}
			set
			{
				this.mIIsmRebar.Name = value;
			}
		}
		
		/// <summary>
		/// Forwarded without change.
		/// </summary>
		public bool IsSubObject
		{
			get 
			{
				return this.mIIsmRebar.IsSubObject;
			}
		}
        /// <summary>
        /// A non-null shadow is wrapped in the general CIIsmObject rather than in a rebar-specific
        /// wrapper.
        /// </summary>
        ZensaTia.IIsmObject IIsmObject.ShadowObject
		{
			get 
			{
				if (this.mIIsmRebar.ShadowObject == null) { return null; }
                return new ZensaTia.CIIsmObject(this.mIIsmRebar.ShadowObject);
			}
		}


        /// <summary>
        /// Same null-or-new-wrapper pattern as Members, here over the substructures the rebar is
        /// assigned to.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
		{
			get 
			{
				if (this.mIIsmRebar.AssignedToSubStructures != null)
				{
					return new CIList_IIsmSubStructure_(this.mIIsmRebar.AssignedToSubStructures);
				}
				return null;
			}
		}

		#endregion Public functions

        #region ComCrossoversMapsub (IIsmRebar.AddMember to CIIsmSubObject
        /// <summary>
        /// The spanning member is unwrapped to its native form, and the native boolean result is
        /// returned unchanged. This wrapper keeps no member list of its own, so Members is where
        /// the effect shows.
        /// </summary>
        bool IIsmRebar.AddMember(IIsmSpanningMember member)
        {
            return this.mIIsmRebar.AddMember(member.GetInterface());
        }

        #endregion ComCrossoversMapsub (IIsmRebar.AddMember to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmRebar.RemoveMember to CIIsmSubObject
        /// <summary>
        /// Mirror of AddMember: unwraps the member and returns the native boolean as is.
        /// </summary>
        bool IIsmRebar.RemoveMember(IIsmSpanningMember member)
        {
            return this.mIIsmRebar.RemoveMember(member.GetInterface());
        }

        #endregion ComCrossoversMapsub (IIsmRebar.RemoveMember to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.RemoveFromModel to CIIsmSubObject
		/// <summary>
		/// Forwards removal to the native rebar. This wrapper keeps its native reference
		/// afterwards, so later calls still go to that object.
		/// </summary>
		void IIsmObject.RemoveFromModel()
		{
			this.mIIsmRebar.RemoveFromModel();
		}
        #endregion ComCrossoversMapsub (IIsmObject.RemoveFromModel to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.ErrorReportingTag to CIIsmSubObject

		/// <summary>
		/// The longTag flag goes through unchanged, and the native side builds the tag text.
		/// </summary>
		string IIsmObject.ErrorReportingTag(bool longTag)
		{
            return this.mIIsmRebar.ErrorReportingTag(longTag);
		}

        #endregion ComCrossoversMapsub (IIsmObject.ErrorReportingTag to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.CopyShadowProperty to CIIsmSubObject

        /// <summary>
        /// Only the property name is passed; the native rebar performs the copy from its shadow and
        /// reports success as a boolean.
        /// </summary>
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            return this.mIIsmRebar.CopyShadowProperty(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmObject.CopyShadowProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.CopyAllShadowProperties to CIIsmSubObject

        /// <summary>
        /// The whole-object form of the copy above, with the native boolean returned unchanged.
        /// </summary>
        bool IIsmObject.CopyAllShadowProperties()
        {
            return this.mIIsmRebar.CopyAllShadowProperties();
        }

        #endregion ComCrossoversMapsub (IIsmObject.CopyAllShadowProperties to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.SupportsCommand to CIIsmSubObject

		/// <summary>
		/// Lets a caller test a command name before calling Command below. The name is passed
		/// through untouched.
		/// </summary>
		bool IIsmObject.SupportsCommand(string command)
        {
            return this.mIIsmRebar.SupportsCommand(command);
        }

        #endregion ComCrossoversMapsub (IIsmObject.SupportsCommand to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.Command to CIIsmSubObject

		/// <summary>
		/// The WellaNor object array is unwrapped for the native call. The result is returned as
		/// the raw native object with no wrapping.
		/// </summary>
		object IIsmObject.Command(string command, WellaNor.Object_Array parameters)
		{
            return this.mIIsmRebar.Command(command, parameters.GetInterface());
		}

        #endregion ComCrossoversMapsub (IIsmObject.Command to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.EquivalentTo to CIIsmSubObject

        /// <summary>
        /// The other object is unwrapped through IIsmObject.GetInterface, so any ZensaTia object
        /// wrapper can be compared. The comparison itself is done entirely by the native rebar.
        /// </summary>
        bool IIsmObject.EquivalentTo(ZensaTia.IIsmObject otherObject)
        {
            return this.mIIsmRebar.EquivalentTo(otherObject.GetInterface());
        }

        #endregion ComCrossoversMapsub (IIsmObject.EquivalentTo to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.DifferencesFrom to CIIsmSubObject

        /// <summary>
        /// Unwraps the other object the same way as EquivalentTo and returns the native description
        /// string unchanged.
        /// </summary>
        string IIsmObject.DifferencesFrom(ZensaTia.IIsmObject otherObject)
        {
            return this.mIIsmRebar.DifferencesFrom(otherObject.GetInterface());
        }

        #endregion ComCrossoversMapsub (IIsmObject.DifferencesFrom to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.StandardsCheck to CIIsmSubObject

		/// <summary>
		/// The cast is needed because the unwrapped value is not statically typed as
		/// IEnumerable&lt;string&gt;; if it is not one at run time, the cast throws
		/// InvalidCastException. The result is wrapped directly, with no null branch.
		/// </summary>
		IList_IIsmStandardsError_ IIsmObject.StandardsCheck(WellaNor.IEnumerable_string_ skipChecks)
		{
            return new CIList_IIsmStandardsError_(this.mIIsmRebar.StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
		}

        #endregion ComCrossoversMapsub (IIsmObject.StandardsCheck to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.AssignToSubStructure to CIIsmSubObject

        /// <summary>
        /// The substructure wrapper is unwrapped before forwarding; nothing is returned.
        /// </summary>
        void IIsmObject.AssignToSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            this.mIIsmRebar.AssignToSubStructure(subStructure.GetInterface());
        }

        #endregion ComCrossoversMapsub (IIsmObject.AssignToSubStructure to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmObject.RemoveFromSubStructure to CIIsmSubObject
        /// <summary>
        /// Counterpart of AssignToSubStructure, unwrapping the substructure the same way.
        /// </summary>
        void IIsmObject.RemoveFromSubStructure(ZensaTia.IIsmSubStructure subStructure)
        {
            this.mIIsmRebar.RemoveFromSubStructure(subStructure.GetInterface());
        }

        #endregion ComCrossoversMapsub (IIsmObject.RemoveFromSubStructure to CIIsmSubObject


        #region ComCrossoversMapsub (IIsmPropertyHolder.GetProperty to CIIsmSubObject
        /// <summary>
        /// Looks the property up by name and returns the native value as an object, without
        /// wrapping.
        /// </summary>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            return this.mIIsmRebar.GetProperty(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.GetProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.GetPropertyOrDefault to CIIsmSubObject

        /// <summary>
        /// defaultValue is passed to the native call as given, and the native side decides when it
        /// is returned.
        /// </summary>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            return this.mIIsmRebar.GetPropertyOrDefault(propertyName, defaultValue);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.GetPropertyOrDefault to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.SetProperty to CIIsmSubObject
        /// <summary>
        /// value is passed on as given, not unwrapped, so a wrapper object passed here reaches the
        /// native side as the wrapper itself.
        /// </summary>
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            this.mIIsmRebar.SetProperty(propertyName, value);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.SetProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.IsPropertySupported to CIIsmSubObject
        /// <summary>
        /// Asks whether the name is a property the rebar supports; compare IsPropertyDefined below
        /// for whether it currently has a value.
        /// </summary>
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            return this.mIIsmRebar.IsPropertySupported(propertyName);
        }
        #endregion ComCrossoversMapsub (IIsmPropertyHolder.IsPropertySupported to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.IsPropertyDefined to CIIsmSubObject

        /// <summary>
        /// Native check on whether the named property currently holds a value.
        /// </summary>
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            return this.mIIsmRebar.IsPropertyDefined(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.IsPropertyDefined to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.ClearProperty to CIIsmSubObject
        /// <summary>
        /// Forwards clearing of the named property to the native rebar.
        /// </summary>
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            this.mIIsmRebar.ClearProperty(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.ClearProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.GetPropertyInfo to CIIsmSubObject
        /// <summary>
        /// The native result is held in a local so GetPropertyInfo runs only once per call.
        /// </summary>
        ZensaTia.IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo( string propertyName)
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo propertyInfo = this.mIIsmRebar.GetPropertyInfo(propertyName);
            // An unknown or missing property gives null rather than an empty info wrapper.
            if (propertyInfo == null) { return null; }
            return new ZensaTia.CIIsmPropertyInfo(propertyInfo);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.GetPropertyInfo to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.SupportedProperties to CIIsmSubObject

		/// <summary>
		/// The native list is wrapped directly with no null branch, and each call gives a new
		/// CIList_string_.
		/// </summary>
		WellaNor.IList_string_ IIsmPropertyHolder.SupportedProperties()
		{
            return new WellaNor.CIList_string_(this.mIIsmRebar.SupportedProperties());
		}

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.SupportedProperties to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.DefinedProperties to CIIsmSubObject

		/// <summary>
		/// Same wrapping as SupportedProperties, over the names that currently hold values.
		/// </summary>
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedProperties()
		{
            return new WellaNor.CIList_string_(this.mIIsmRebar.DefinedProperties());
		}

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.DefinedProperties to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.GetUserValueString to CIIsmSubObject

        /// <summary>
        /// The user-entered string for the named property is returned as the native side gives it.
        /// </summary>
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            return this.mIIsmRebar.GetUserValueString(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.GetUserValueString to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.SetUserValueString to CIIsmSubObject

        /// <summary>
        /// Both strings are forwarded without checks or conversion.
        /// </summary>
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            this.mIIsmRebar.SetUserValueString(propertyName, userValue);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.SetUserValueString to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.GetCustomProperty to CIIsmSubObject

        /// <summary>
        /// Custom properties are string-valued here, separate from the object-valued GetProperty
        /// family.
        /// </summary>
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            return this.mIIsmRebar.GetCustomProperty(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.GetCustomProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.SetCustomProperty to CIIsmSubObject

        /// <summary>
        /// Both the name and the value are forwarded unchanged.
        /// </summary>
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            this.mIIsmRebar.SetCustomProperty(propertyName, value);

        }
        #endregion ComCrossoversMapsub (IIsmPropertyHolder.SetCustomProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.ClearCustomProperty to CIIsmSubObject
        /// <summary>
        /// Clears one custom property by name.
        /// </summary>
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            this.mIIsmRebar.ClearCustomProperty(propertyName);
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.ClearCustomProperty to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.ClearAllCustomProperties to CIIsmSubObject

        /// <summary>
        /// Forwards clearing of all custom properties, with no arguments.
        /// </summary>
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            this.mIIsmRebar.ClearAllCustomProperties();
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.ClearAllCustomProperties to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.DefinedCustomProperties to CIIsmSubObject

		/// <summary>
		/// Wraps the native list of custom property names in a new CIList_string_ on each call.
		/// </summary>
		WellaNor.IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
		{
            return new WellaNor.CIList_string_(this.mIIsmRebar.DefinedCustomProperties());
        }

        #endregion ComCrossoversMapsub (IIsmPropertyHolder.DefinedCustomProperties to CIIsmSubObject

        #region ComCrossoversMapsub (IIsmPropertyHolder.ClearCustomPropertiesExcept to CIIsmSubObject

		/// <summary>
		/// The keep-list is unwrapped through GetInterface before the native call, with no null
		/// branch.
		/// </summary>
		void IIsmPropertyHolder.ClearCustomPropertiesExcept(WellaNor.IList_string_ propertiesToKeep)
		{
			this.mIIsmRebar.ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
		}

		#endregion ComCrossoversMapsub (IIsmPropertyHolder.ClearCustomPropertiesExcept to CIIsmSubObject

		#region GetInterface
        /// <summary>
        /// This method and the four below return the same native reference. The typed versions
        /// compile only because the native rebar interface converts implicitly to each native base
        /// interface, and all are hidden from COM.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface() 
		{
			return this.mIIsmRebar;
		}

        /// <summary>
        /// Used when this rebar is passed where an IIsmObject is expected, as EquivalentTo does
        /// with its argument.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface() 
		{
			return this.mIIsmRebar;
		}

        /// <summary>
        /// Property-holder view of the same native rebar.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
		Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface() 
		{
			return this.mIIsmRebar;
		}

        /// <summary>
        /// Public and typed as the native rebar, so code holding a CIIsmRebar can reach the native
        /// object without a cast.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
		public Bentley.Structural.Ism.Api_5_0.IIsmRebar GetInterface()
		{
			return this.mIIsmRebar;
		}

        /// <summary>
        /// Returns the same reference typed only as object, for callers that do not know the native
        /// type.
        /// </summary>
        [System.Runtime.InteropServices.ComVisible(false)]
        public object GetOriginalObject()
        {
            return this.mIIsmRebar;
        }

		#endregion GetInterface
	}
}
