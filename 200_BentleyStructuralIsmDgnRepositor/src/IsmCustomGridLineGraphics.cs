using Bentley.ECObjects.Instance;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.GeometryNET;
using Bentley.DgnPlatformNET;
using DgnModel = Bentley.DgnPlatformNET.DgnModel;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    [Bentley.ECSystem.Extensibility.ECExtension]
    public class IsmCustomGridLineGraphics : IsmGridLineGraphics
    {
        /// <summary>
        /// Gets the ECClass name of the instances for which this type manages
        /// graphic representations.
        /// </summary>
        public override string ECClassName
        {
            get { return IsmSchemaConstants.CustomGridLine; }
        }

        /// <summary>
        /// Creates a core representation of a grid line.
        /// </summary>
        protected override CurvePrimitive CreateBasicGridLine(DgnModel dgnModel, IECInstance instance, IECInstance grid)
        {
            // The location geometry is in ISM coordinates; if absent, no line is drawn.
            Bentley.Geometry.Common.IGeometry geometry = GeometryPropertyHelper.GetGeometry(instance, IsmSchemaConstants.Location);
            if (null == geometry)
                return null;
            CurvePrimitive result = GeometryPropertyHelper.GetCurvePrimitive(geometry);
            // The ISM to design transform is applied in place to the primitive, moving it into
            // design units and placement.
            DTransform3d transform = MSElementHelper.GetIsmToDgnTransform(dgnModel, true);
            result.Transform(ref transform);
            return result;
        }
    }
}
