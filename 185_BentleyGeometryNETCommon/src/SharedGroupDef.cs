using System;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// A SharedGroupDef (short for "shared group definition") contains a 
    /// group of other geometry -- points, curves, surfaces, solids, instances
    /// of other definitions, etc.
    /// </summary>
    [Serializable]
    public class SharedGroupDef : NullGeometry, ISharedGroupDefConstruction
        {
        string mName;
        IGeometry mGeometry;

        #region Member data
        #endregion

        /// <summary>
        /// Name and geometry both stay null until their setters are called.
        /// </summary>
        public SharedGroupDef (){}

        #region IBGInterface_SharedGroupDef_Methods
    /// <summary>
        /// Returns the group name
        /// </summary>
        public string GetName()
        {
            return mName;
        }
        /// <summary>
        /// Sets the group name
        /// </summary>
        public bool SetName( string name )
        {
            mName = name;
            return true;
        }

        /// <summary>
        /// Returns the primary geometry child element.
        /// </summary>
        public IGeometry GetGeometry()
        {
            return mGeometry;
        }

        /// <summary>
        /// Sets the primary geometry child element.
        /// </summary>
        public bool SetGeometry(IGeometry geometry)
        {
            mGeometry = geometry;
            return true;
        }

        /// <summary>
        /// Validate construction of the shared group definition. This
        /// method may be used for doing checking
        /// and return false if deemed invalid.
        /// </summary>
		public bool ValidateConstruction()
		{
		    return true;
	    	}

#endregion

        public override void DispatchToDDHandler (AbstractDDHandler handler)
            {
            // The cast picks the ISharedGroupDef overload of DDHandle.
            handler.DDHandle ((ISharedGroupDef)this);
            }

        }
    }
