using System;
using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DgnModel = Bentley.DgnPlatformNET.DgnModel;

    internal partial class SymbolProvider
    {
        private const int LineElementType = 3;

        /// <summary>A sphere of diameter 1 centred on the origin (a solid element of points on it, 8 around by 5 up); userArg is not used.</summary>
        public static unsafe bool CreateSphere(ElementAgenda* components, DgnModel dgnModel, object userArg)
        {
            double[] points = new double[3 * (2 + 8 * 3)];
            points[2] = -0.5;
            points[5] = 0.5;
            int n = 6;
            for (int j = 1; j <= 3; j++)
            {
                double phi = Math.PI * j / 4 - Math.PI / 2;
                for (int i = 0; i < 8; i++)
                {
                    double theta = Math.PI * i / 4;
                    points[n++] = 0.5 * Math.Cos(phi) * Math.Cos(theta);
                    points[n++] = 0.5 * Math.Cos(phi) * Math.Sin(theta);
                    points[n++] = 0.5 * Math.Sin(phi);
                }
            }
            return AddSolid(components, points);
        }

        /// <summary>A regular tetrahedron inscribed in the sphere of diameter 1 centred on the origin; userArg is not used.</summary>
        public static unsafe bool CreateTetrahedron(ElementAgenda* components, DgnModel dgnModel, object userArg)
        {
            double a = 0.5 / Math.Sqrt(3.0);
            return AddSolid(components, new double[] { a, a, a, a, -a, -a, -a, a, -a, -a, -a, a });
        }

        /// <summary>Lines of the given length from the origin along x, y and (unless xyOnly) z.</summary>
        private static unsafe bool AddAxes(ElementAgenda* components, DgnModel dgnModel, double length, bool xyOnly)
        {
            for (int axis = 0; axis < (xyOnly ? 2 : 3); axis++)
            {
                ElementData line = new ElementData { Type = LineElementType, Points = new double[6] };
                line.Points[3 + axis] = length;
                MSElementHelper.SetRange(line);
                components->Insert((ElementRefBase*)NativeStore.ElementP(line), null, false);
            }
            return true;
        }

        private static unsafe bool AddSolid(ElementAgenda* components, double[] points)
        {
            ElementData solid = new ElementData { Type = SolidElementType, Points = points };
            MSElementHelper.SetRange(solid);
            components->Insert((ElementRefBase*)NativeStore.ElementP(solid), null, false);
            return true;
        }
    }
}
