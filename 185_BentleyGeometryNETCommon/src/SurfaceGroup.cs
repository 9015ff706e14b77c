using System;
using System.Collections.Generic;
using Bentley.GeometryNET;

namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// A SurfaceGroup contains a group of surfaces.
    /// </summary>
    [Serializable]
    public class SurfaceGroup : NullGeometry, ISurfaceGroupConstruction
        {
        /// <summary>
        /// Created lazily on the first AddSurface, so it stays null until then and readers must
        /// check for null.
        /// </summary>
        List<ISurface> mSurface;
        #region Member data
        #endregion

        public SurfaceGroup (){}

        #region Interface implementation

        /// <summary>
        /// Add a surface to the group
        /// </summary>
        public bool AddSurface(ISurface   surface)
        {
            if (mSurface == null)
                {
                mSurface = new List<ISurface>();
                }
            mSurface.Add (surface);
            return true;
        }

        /// <summary>
        /// Returns the number of surfaces.
        /// </summary>
        public int GetSurfaceCount()
        {
            // A group with no surface added reports 0.
            if (null != mSurface)
                return mSurface.Count;
            return 0;
            }
        /// <summary>
        /// Returns an enumeration of the surfaces.
        /// </summary>
        public System.Collections.Generic.IEnumerable<ISurface> Surfaces () 
            {
            if (null != mSurface)
                {
                foreach (ISurface surface in mSurface)
                    {
                    yield return surface;
                    }
                }
            yield break;
            }
        /// <summary>
        /// Validate construction of group. This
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
            // The cast picks the ISurfaceGroup overload of DDHandle.
            handler.DDHandle ((ISurfaceGroup)this);
            }
        }
    }
