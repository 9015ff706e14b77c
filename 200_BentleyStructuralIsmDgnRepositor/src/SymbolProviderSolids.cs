using Bentley.DgnPlatform;
using Bentley.DgnPlatform.Store;

namespace Bentley.Structural.Ism.DgnRepository.Support
{
    using DgnModel = Bentley.DgnPlatformNET.DgnModel;

    internal partial class SymbolProvider
    {
        /// <summary>The solid element type.</summary>
        private const int SolidElementType = 19;

        /// <summary>
        /// A cube of side 1 centred on the origin (a solid element of its eight corners, in no model until the cell
        /// definition takes it), the component of the node and fixed-end cells; a placement scales it. userArg is not
        /// used.
        /// </summary>
        public static unsafe bool CreateCube(ElementAgenda* components, DgnModel dgnModel, object userArg)
        {
            ElementData cube = new ElementData { Type = SolidElementType, Points = new double[24] };
            for (int i = 0; i < 8; i++)
            {
                cube.Points[3 * i] = 0 == (i & 1) ? -0.5 : 0.5;
                cube.Points[3 * i + 1] = 0 == (i & 2) ? -0.5 : 0.5;
                cube.Points[3 * i + 2] = 0 == (i & 4) ? -0.5 : 0.5;
            }
            cube.Range = new double[] { -0.5, -0.5, -0.5, 0.5, 0.5, 0.5 };
            components->Insert((ElementRefBase*)NativeStore.ElementP(cube), null, false);
            return true;
        }
    }
}
