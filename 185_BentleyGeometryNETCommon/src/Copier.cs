/*
 * Copies geometry values without change: every Handle override returns its argument as given,
 * except the placement handler, which asks the placement for a copy with its origin scaled by 1.0.
 * Because nothing depends on nesting depth, the push and pop hooks for nested geometries do
 * nothing.
 */
namespace Bentley.GeometryNET.Common
{
    /// <summary>
    /// A structure for copying IGeometry with no dimension change.
    /// </summary>
    public abstract class Copier : AbstractCopier
    {
        /// <summary>
        /// Empty because this copier keeps no state that a nested level could change, so there is
        /// nothing to save or restore.
        /// </summary>
        internal override void PushCopyState(ScaleMode dimensionFromParent){}
        internal override void PopCopyState(){}

        internal override double Handle (double a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        internal override LoopType Handle (LoopType a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        internal override DTransform3d Handle (DTransform3d T0, ScaleMode dimension, AbstractFactory factory)
            {
            return  T0;
            }
        internal override DPoint3d Handle (DPoint3d a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        internal override DVector3d Handle (DVector3d a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        internal override DPoint2d Handle (DPoint2d a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        internal override bool Handle (bool a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        internal override int Handle (int a,ScaleMode dimension,AbstractFactory factory)
            {
            return  a;
            }
        internal override IPlacement Handle (IPlacement placement, ScaleMode dimension, AbstractFactory factory)
            {
            // Scaling the origin by 1.0 leaves it where it was, so the result matches the input
            // placement while coming from the placement's own copy method.
            return placement.CopyWithScaledOrigin (1.0);
            }

        internal override Angle Handle (Angle a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        internal override string Handle (string a, ScaleMode dimension, AbstractFactory factory)
            {
            return  a;
            }
        }
    }
