/*
 * Builds a curve vector by setting its integer boundary type and appending members, then
 * validating; all return bool.
 */
namespace Bentley.GeometryNET.Common
    {
    public interface IDgnCurveVectorConstruction : IDgnCurveVector, ISweepable, IDgnCurveVectorMember, IGeometry
        {
        bool SetBoundaryType (int boundaryType); 
        bool AddMember (IDgnCurveVectorMember member);
        bool ValidateConstruction (); 
        }
    }
