/*
 * Read-only straight segment. GetLineSegment returns its start and end points, with no placement.
 */
using System.ComponentModel;

using Bentley.Collections;
using Bentley.GeometryNET.Structs;

namespace Bentley.GeometryNET.Common
{
	public interface ILineSegment : IPrimitiveCurve , ICurve , IGeometry , IExtendable // line
	{
		void GetLineSegment ([Description ("Start coordinates.")] out DPoint3d startPoint, [Description ("End coordinates.")] out DPoint3d endPoint);
    }
}
