/*
 * Wraps surface and solid elements. SurfaceOrSolidElement holds the shared revolution factory and
 * the solid-primitive edit and query views, and SurfaceElement and SolidElement add their own
 * static factories from a native element handle. Each factory returns its result typed as the base
 * Element.
 */
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET.Elements
    {
    public partial class SurfaceOrSolidElement : ComplexHeaderElement
        {
        internal static unsafe Element GetSurfaceOrSolidElement(DgnPlatform.ElementHandle* eh)
            {
            return new SurfaceOrSolidElement(eh);
            }

        public static SurfaceOrSolidElement CreateRevolutionElement(DgnModel dgnModel, Element templateElement, Element profile, DPoint3d center, DVector3d axis, double sweepAngle, bool preferSolid)
            {
            // This shorter overload passes 0 as the last argument of the longer
            // CreateRevolutionElement overload and forwards every other argument unchanged.
            return CreateRevolutionElement(dgnModel, templateElement, profile, center, axis, sweepAngle, preferSolid, 0);
            }

        public SolidPrimitiveEdit AsSolidPrimitiveEdit()
            {
            return SolidPrimitiveEdit.GetAsSolidPrimitiveEdit(this);
            }

        public SolidPrimitiveQuery AsSolidPrimitiveQuery()
            {
            return SolidPrimitiveQuery.GetAsSolidPrimitiveQuery(this);
            }
        }

    public partial class SurfaceElement : SurfaceOrSolidElement
        {
        internal static unsafe Element GetSurfaceElement(DgnPlatform.ElementHandle* eh)
            {
            return new SurfaceElement(eh);
            }
        }

    public partial class SolidElement : SurfaceOrSolidElement
        {
        internal static unsafe Element GetSolidElement(DgnPlatform.ElementHandle* eh)
            {
            return new SolidElement(eh);
            }
        }
    }
