/*
 * Records a shared group by name together with a placement transform, both set after parameterless
 * construction through setters that always return true. Nothing here links the name to a group
 * definition, and ValidateConstruction always returns true.
 */
namespace Bentley.GeometryNET.Common
{
    using Bentley.GeometryNET;
    using System;

    [Serializable]
    public class SharedGroupInstance: NullGeometry, ISharedGroupInstanceConstruction
        {
        /// <summary>
        /// Stays null until SetSharedGroupName is called; null and empty names are stored
        /// unchanged.
        /// </summary>
        string mSharedGroupName;
        /// <summary>
        /// Holds the default DTransform3d value until SetTransform is called.
        /// </summary>
        DTransform3d mTransform;
        public SharedGroupInstance()
            {
            }

        /// <summary>
        /// Returns shared group name.
        /// </summary>
        public string GetSharedGroupName ()
            {
            return mSharedGroupName;
            }

        public bool SetSharedGroupName (string sharedGroupName) {
            mSharedGroupName = sharedGroupName;
            return true;
            }

        /// <summary>
        /// Returns transform.
        /// </summary>
        public DTransform3d GetTransform ()
            {
            return mTransform;
            }

        /// <summary>
        /// Sets transform.
        /// </summary>
        public bool SetTransform (DTransform3d transform)
            {
            mTransform = transform;
            return true;
            }

        /// <summary>
        /// Checks whether all arguments present.  (No checks for validity.)
        /// </summary>
        public bool ValidateConstruction()
            {
            return true;
            }

        public override void DispatchToDDHandler(AbstractDDHandler handler)
            {
            handler.DDHandle(this);
            }
        }
    }
