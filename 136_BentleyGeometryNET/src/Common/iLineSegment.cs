/*
 * Describes a straight line segment solely by its start and end coordinates, both DPoint3d.
 */
using System.ComponentModel;

namespace Bentley.GeometryNET.Common
    {
    public interface ILineSegment : IPrimitiveCurve, ICurve, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        void GetLineSegment ([Description ("Start coordinates.")] out DPoint3d startPoint, [Description ("End coordinates.")] out DPoint3d endPoint); 
        }
    }
