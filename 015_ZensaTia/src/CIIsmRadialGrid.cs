/*
 * Wraps one native radial grid object so it can be used through this library's radial grid, grid,
 * object and property-holder interfaces. Apart from the four angle and radius limit properties,
 * each member forwards to the single native object kept in mIIsmRadialGrid, which the constructor
 * sets and nothing replaces. Native results that are objects or lists are mostly wrapped in the
 * matching C-prefixed class on every read, after a null check that turns a native null into null.
 * Strings, bools and the object type pass straight through. Wrapper arguments are unwrapped with
 * GetInterface before each native call.
 */
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

using WellaNor;
using ZensaTia;
using DispIdAttribute = System.Runtime.InteropServices.DispIdAttribute;

namespace ZensaTia
{
    /// <summary>
    /// A radial grid.
    /// </summary>
    [ComVisibleAttribute(false)]
    public class CIIsmRadialGrid : ITypeCast, IIsmRadialGrid, IIsmGrid, IIsmObject, IIsmPropertyHolder
    {
        #region Auto-generated members

        /// <summary>
        /// Construct a new compatibility class that wraps the native type.
        /// </summary>
        /// <param name="IIsmRadialGrid">The native type being exposed.</param>
        public CIIsmRadialGrid( Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid IIsmRadialGrid )
        {
            // A null argument is stored as given, since no check is made here. The four limit
            // wrappers below each receive the same native grid, so all five fields refer to one
            // native object for this wrapper's whole lifetime.
            mIIsmRadialGrid = IIsmRadialGrid;
            // The limit wrappers are built once here because the matching getters only return
            // these fields. If one were not built, its property would return null.
            mMaximumAngle = new CIIsmRadialGrid_MaximumAngle( IIsmRadialGrid );
            mMaximumRadius = new CIIsmRadialGrid_MaximumRadius( IIsmRadialGrid );
            mMinimumAngle = new CIIsmRadialGrid_MinimumAngle( IIsmRadialGrid );
            mMinimumRadius = new CIIsmRadialGrid_MinimumRadius( IIsmRadialGrid );
        }

        /// <summary>
        /// The underlying object being exposed.
        /// </summary>
        private Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid mIIsmRadialGrid;

        /// <summary>
        /// Get the underlying object being exposed to COM.
        /// </summary>
        /// <returns>The underlying object being exposed to COM.</returns>
        [ComVisibleAttribute(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmRadialGrid GetInterface()
        {
            // This is the same reference the explicit GetInterface methods and GetOriginalObject
            // return, typed as the radial grid interface.
            return mIIsmRadialGrid;
        }

        #endregion

        /// <summary>
        /// This is an explicit interface implementation, so it is reachable only through an
        /// IIsmRadialGrid reference. The native property is read twice, once to test and once to
        /// wrap. A new list wrapper is made on each read, so two reads give two distinct wrapper
        /// objects over the native list.
        /// </summary>
        IList_IIsmCircularGridLine_ IIsmRadialGrid.CircularGridLines
        {
            get
            {
				if ( mIIsmRadialGrid.CircularGridLines != null )
				{
					return new CIList_IIsmCircularGridLine_( mIIsmRadialGrid.CircularGridLines );
				}
				else
				{
					return null;
				}
            }
        }
        /// <summary>
        /// This follows the same pattern as CircularGridLines but reads the native ordered list.
        /// The order comes from the native object, not from this code.
        /// </summary>
        IList_IIsmCircularGridLine_ IIsmRadialGrid.CircularGridLinesInOrder
        {
            get
            {
				if ( mIIsmRadialGrid.CircularGridLinesInOrder != null )
				{
					return new CIList_IIsmCircularGridLine_( mIIsmRadialGrid.CircularGridLinesInOrder );
				}
				else
				{
					return null;
				}
            }
        }
        /// <summary>
        /// This returns the shared wrapper built in the constructor, not a new one. Repeated reads
        /// give the same instance, and the result is never null.
        /// </summary>
        public INullableDouble MaximumAngle
        {
            get
            {
                return mMaximumAngle;
            }
        }

        /// <summary>
        /// This field is set only in the constructor. The same holds for the other three limit
        /// fields.
        /// </summary>
        private CIIsmRadialGrid_MaximumAngle mMaximumAngle;

        public INullableDouble MaximumRadius
        {
            get
            {
                return mMaximumRadius;
            }
        }

        private CIIsmRadialGrid_MaximumRadius mMaximumRadius;

        public INullableDouble MinimumAngle
        {
            get
            {
                return mMinimumAngle;
            }
        }

        private CIIsmRadialGrid_MinimumAngle mMinimumAngle;

        public INullableDouble MinimumRadius
        {
            get
            {
                return mMinimumRadius;
            }
        }

        private CIIsmRadialGrid_MinimumRadius mMinimumRadius;
        /// <summary>
        /// This follows the same null-check-then-wrap pattern as the circular line lists, applied
        /// to radial lines.
        /// </summary>
        IList_IIsmRadialGridLine_ IIsmRadialGrid.RadialGridLines
        {
            get
            {
				if ( mIIsmRadialGrid.RadialGridLines != null )
				{
					return new CIList_IIsmRadialGridLine_( mIIsmRadialGrid.RadialGridLines );
				}
				else
				{
					return null;
				}
            }
        }
        IList_IIsmRadialGridLine_ IIsmRadialGrid.RadialGridLinesInOrder
        {
            get
            {
				if ( mIIsmRadialGrid.RadialGridLinesInOrder != null )
				{
					return new CIList_IIsmRadialGridLine_( mIIsmRadialGrid.RadialGridLinesInOrder );
				}
				else
				{
					return null;
				}
            }
        }
        /// <summary>
        /// This is exposed through IIsmGrid, so the list is typed with the general grid-line
        /// interface rather than the radial or circular line kinds.
        /// </summary>
        IList_IIsmGridLine_ IIsmGrid.GridLines
        {
            get
            {
				if ( mIIsmRadialGrid.GridLines != null )
				{
					return new CIList_IIsmGridLine_( mIIsmRadialGrid.GridLines );
				}
				else
				{
					return null;
				}
            }
        }
        public bool IsPlanGrid
        {
            get
            {
                return mIIsmRadialGrid.IsPlanGrid;
            }
        }

        /// <summary>
        /// Each read creates a fresh CIIsmPoint3D around the native origin, or returns null when
        /// the native origin is null.
        /// </summary>
        IIsmPoint3D IIsmGrid.Origin
        {
            get
            {
				if ( mIIsmRadialGrid.Origin != null )
				{
                    return new CIIsmPoint3D( mIIsmRadialGrid.Origin );
				}
				else
				{
					return null;
				}
            }
            // The value must not be null. GetInterface is called on it directly, so a null value
            // throws before the native origin is changed. The native object receives the unwrapped
            // point, not the wrapper passed in.
            set
            {
                mIIsmRadialGrid.Origin = value.GetInterface();
            }
        }
        /// <summary>
        /// Unlike Origin, the three axes have no setter here. RAxis and SAxis can only be changed
        /// together through SetRAxisSAxis.
        /// </summary>
        IIsmPoint3D IIsmGrid.RAxis
        {
            get
            {
				if ( mIIsmRadialGrid.RAxis != null )
				{
                    return new CIIsmPoint3D( mIIsmRadialGrid.RAxis );
				}
				else
				{
					return null;
				}
            }
        }
        IIsmPoint3D IIsmGrid.SAxis
        {
            get
            {
				if ( mIIsmRadialGrid.SAxis != null )
				{
                    return new CIIsmPoint3D( mIIsmRadialGrid.SAxis );
				}
				else
				{
					return null;
				}
            }
        }
        IIsmPoint3D IIsmGrid.TAxis
        {
            get
            {
				if ( mIIsmRadialGrid.TAxis != null )
				{
                    return new CIIsmPoint3D( mIIsmRadialGrid.TAxis );
				}
				else
				{
					return null;
				}
            }
        }
        IList_IIsmStory_ IIsmGrid.UsedByStories
        {
            get
            {
				if ( mIIsmRadialGrid.UsedByStories != null )
				{
					return new CIList_IIsmStory_( mIIsmRadialGrid.UsedByStories );
				}
				else
				{
					return null;
				}
            }
        }
        public string Id
        {
            get
            {
                return mIIsmRadialGrid.Id;
            }
        }

        public bool IsValid
        {
            get
            {
                return mIIsmRadialGrid.IsValid;
            }
        }

        public string ShortId
        {
            get
            {
                return mIIsmRadialGrid.ShortId;
            }
        }

        /// <summary>
        /// A new CIIsmModel is created on every read, so comparing two results by reference does
        /// not show whether they come from the same model.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            get
            {
				if ( mIIsmRadialGrid.Model != null )
				{
                    return new CIIsmModel( mIIsmRadialGrid.Model );
				}
				else
				{
					return null;
				}
            }
        }
        IsmObjectType IIsmObject.IsmType
        {
            get
            {
                return mIIsmRadialGrid.IsmType;
            }
        }
        /// <summary>
        /// Nothing is cached in either direction, so a read always reflects the native object's
        /// current name.
        /// </summary>
        public string Name
        {
            get
            {
                return mIIsmRadialGrid.Name;
            }
            set
            {
                mIIsmRadialGrid.Name = value;
            }
        }
        public bool IsSubObject
        {
            get
            {
                return mIIsmRadialGrid.IsSubObject;
            }
        }

        /// <summary>
        /// The shadow object is wrapped as a general CIIsmObject, not as a radial grid wrapper, so
        /// radial-grid members cannot be reached through it.
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            get
            {
				if ( mIIsmRadialGrid.ShadowObject != null )
				{
                    return new CIIsmObject( mIIsmRadialGrid.ShadowObject );
				}
				else
				{
					return null;
				}
            }
        }
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            get
            {
				if ( mIIsmRadialGrid.AssignedToSubStructures != null )
				{
					return new CIList_IIsmSubStructure_( mIIsmRadialGrid.AssignedToSubStructures );
				}
				else
				{
					return null;
				}
            }
        }
        /// <summary>
        /// The three base-interface GetInterface methods all return the same native field, which is
        /// usable as each base type without conversion.
        /// </summary>
        [ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmGrid IIsmGrid.GetInterface()
        {
            return mIIsmRadialGrid;
        }
        [ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            return mIIsmRadialGrid;
        }
        [ComVisibleAttribute(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            return mIIsmRadialGrid;
        }
        bool IIsmRadialGrid.CopyGridLineShadowIds( double angleTolerance, double radiusTolerance )
        {
            return mIIsmRadialGrid.CopyGridLineShadowIds( angleTolerance, radiusTolerance );
        }

        /// <summary>
        /// The id is passed on unchanged. A null native result becomes null here rather than a
        /// wrapper around null, which matches the property getters.
        /// </summary>
        IIsmRadialGridLine IIsmRadialGrid.AddRadialGridLine( string id )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmRadialGridLine returnObject = mIIsmRadialGrid.AddRadialGridLine( id );
			if (returnObject == null)
			{
				return null; 
			}
            return new CIIsmRadialGridLine( returnObject );
		}

        /// <summary>
        /// This follows the same pattern as AddRadialGridLine, but creates and wraps a circular
        /// line.
        /// </summary>
        IIsmCircularGridLine IIsmRadialGrid.AddCircularGridLine( string id )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine returnObject = mIIsmRadialGrid.AddCircularGridLine( id );
			if (returnObject == null)
			{
				return null; 
			}
            return new CIIsmCircularGridLine( returnObject );
		}

        bool IIsmGrid.CopyShadowPlanGridOriginZ()
        {
            return mIIsmRadialGrid.CopyShadowPlanGridOriginZ();
        }

        /// <summary>
        /// Both points must be non-null, because each is unwrapped before the native call. They are
        /// passed together so the native object receives both axes in one call.
        /// </summary>
        void IIsmGrid.SetRAxisSAxis( IIsmPoint3D rAxis, IIsmPoint3D sAxis )
        {
            mIIsmRadialGrid.SetRAxisSAxis( rAxis.GetInterface(), sAxis.GetInterface() );
        }

        /// <summary>
        /// This is the IIsmGrid overload with the includeGridLines flag. It is distinct from the
        /// one-argument IIsmObject.AssignToSubStructure further down, although both forward to the
        /// same native object.
        /// </summary>
        void IIsmGrid.AssignToSubStructure( IIsmSubStructure ismSubStructure, bool includeGridLines )
        {
            mIIsmRadialGrid.AssignToSubStructure( ismSubStructure.GetInterface(), includeGridLines );
        }

        void IIsmObject.RemoveFromModel()
        {
             mIIsmRadialGrid.RemoveFromModel();
        }

        string IIsmObject.ErrorReportingTag( bool longTag )
        {
            return mIIsmRadialGrid.ErrorReportingTag( longTag );
        }

        bool IIsmObject.CopyShadowProperty( string propertyName )
        {
            return mIIsmRadialGrid.CopyShadowProperty( propertyName );
        }

        bool IIsmObject.CopyAllShadowProperties()
        {
            return mIIsmRadialGrid.CopyAllShadowProperties();
        }

        bool IIsmObject.SupportsCommand( string command )
        {
            return mIIsmRadialGrid.SupportsCommand( command );
        }

        /// <summary>
        /// The parameters argument is unwrapped before the call. The returned object comes back
        /// exactly as the native call gives it, with no wrapper, so it may be a native type.
        /// </summary>
        object IIsmObject.Command( string command, Object_Array parameters )
        {
            return mIIsmRadialGrid.Command( command, parameters.GetInterface() );
        }

        /// <summary>
        /// The comparison is made between native objects, so otherObject must be non-null and must
        /// return a native object from GetInterface.
        /// </summary>
        bool IIsmObject.EquivalentTo( IIsmObject otherObject )
        {
            return mIIsmRadialGrid.EquivalentTo(otherObject.GetInterface());
        }

        string IIsmObject.DifferencesFrom( IIsmObject otherObject )
        {
            return mIIsmRadialGrid.DifferencesFrom(otherObject.GetInterface());
        }

        /// <summary>
        /// The unwrapped skipChecks is cast to IEnumerable&lt;string&gt;, and that cast throws
        /// InvalidCastException if the underlying object is not of that type. Unlike the getters
        /// above, the result is wrapped without a null check.
        /// </summary>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck( IEnumerable_string_ skipChecks )
        {
            return new CIList_IIsmStandardsError_( mIIsmRadialGrid.StandardsCheck( (IEnumerable<string>)skipChecks.GetInterface() ) );
        }

        void IIsmObject.AssignToSubStructure( IIsmSubStructure subStructure )
        {
            mIIsmRadialGrid.AssignToSubStructure( subStructure.GetInterface() );
        }

        void IIsmObject.RemoveFromSubStructure( IIsmSubStructure subStructure )
        {
            mIIsmRadialGrid.RemoveFromSubStructure( subStructure.GetInterface() );
        }

        /// <summary>
        /// Property values are returned as the native object gives them, with no wrapping, unlike
        /// the typed getters above.
        /// </summary>
        object IIsmPropertyHolder.GetProperty( string propertyName )
        {
            return mIIsmRadialGrid.GetProperty( propertyName );
        }

        object IIsmPropertyHolder.GetPropertyOrDefault( string propertyName, object defaultValue )
        {
            return mIIsmRadialGrid.GetPropertyOrDefault( propertyName, defaultValue );
        }

        void IIsmPropertyHolder.SetProperty( string propertyName, object value )
        {
            mIIsmRadialGrid.SetProperty( propertyName, value );
        }

        bool IIsmPropertyHolder.IsPropertySupported( string propertyName )
        {
            return mIIsmRadialGrid.IsPropertySupported( propertyName );
        }

        bool IIsmPropertyHolder.IsPropertyDefined( string propertyName )
        {
            return mIIsmRadialGrid.IsPropertyDefined( propertyName );
        }

        void IIsmPropertyHolder.ClearProperty( string propertyName )
        {
            mIIsmRadialGrid.ClearProperty( propertyName );
        }

        /// <summary>
        /// This is the only property-holder method that checks for null before wrapping. A missing
        /// info object becomes null.
        /// </summary>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo( string propertyName )
        {
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo returnObject = mIIsmRadialGrid.GetPropertyInfo( propertyName );
			if (returnObject == null)
			{
				return null; 
			}
            return new CIIsmPropertyInfo( returnObject );
		}

        /// <summary>
        /// The result is wrapped without a null check. DefinedProperties and
        /// DefinedCustomProperties follow the same pattern.
        /// </summary>
        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            return new CIList_string_( mIIsmRadialGrid.SupportedProperties() );
        }

        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            return new CIList_string_( mIIsmRadialGrid.DefinedProperties() );
        }

        string IIsmPropertyHolder.GetUserValueString( string propertyName )
        {
            return mIIsmRadialGrid.GetUserValueString( propertyName );
        }

        void IIsmPropertyHolder.SetUserValueString( string propertyName, string userValue )
        {
            mIIsmRadialGrid.SetUserValueString( propertyName, userValue );
        }

        string IIsmPropertyHolder.GetCustomProperty( string propertyName )
        {
            return mIIsmRadialGrid.GetCustomProperty( propertyName );
        }

        void IIsmPropertyHolder.SetCustomProperty( string propertyName, string value )
        {
            mIIsmRadialGrid.SetCustomProperty( propertyName, value );
        }

        void IIsmPropertyHolder.ClearCustomProperty( string propertyName )
        {
            mIIsmRadialGrid.ClearCustomProperty( propertyName );
        }

        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
             mIIsmRadialGrid.ClearAllCustomProperties();
        }

        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            return new CIList_string_( mIIsmRadialGrid.DefinedCustomProperties() );
        }

        void IIsmPropertyHolder.ClearCustomPropertiesExcept( IList_string_ propertiesToKeep )
        {
             // The propertiesToKeep argument must be non-null, because it is unwrapped before the
             // native call.
             mIIsmRadialGrid.ClearCustomPropertiesExcept( propertiesToKeep.GetInterface() );
        }

        /// <summary>
        /// This returns the same native object as GetInterface, but typed as object.
        /// </summary>
        [ComVisibleAttribute(false)]
        public object GetOriginalObject()
        {
            return mIIsmRadialGrid;
        }
    }
}
