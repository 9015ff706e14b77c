using System;

namespace Bentley.Structural.Ism.Api_5_0
{
    // 5.0 members and base interfaces that the COM wrapper of 5.0 (015) calls and that 017's
    // classes already hold as public members (so they implement them implicitly); the setters of
    // the curve support's fixities and the rectangle rebars' sizes are in IsmApiInterfaces.cs.

    public interface IIsmConnection : IIsmSubObject
    {
    }

    public interface IIsmPerimeterSurface2D : IIsmSurface2D
    {
    }

    public partial interface IIsmMaterial
    {
        bool IsFeatureMaterial { get; }
    }

    public partial interface IIsmSection
    {
        bool IncludesMaterial { get; }
    }

    public partial interface IIsmConcrete
    {
        double? UnitMass { get; set; }
        double? UnitMassForLoads { get; set; }
    }

    public partial interface IIsmPropertyInfo
    {
        bool IsCustomProperty { get; }
    }

    public partial interface IIsmPointSupport
    {
        bool CopyShadowId(double tolerance);
    }

    public partial interface IIsmTestResult
    {
        string Path { get; }
    }

    public partial interface IIsmSurfaceMemberRegion : IIsmPropertyHolder
    {
    }

    public partial interface IIsmSurfaceMember : IIsmSurfaceMemberRegion
    {
    }

    public partial interface IIsmSurfaceMemberModifier : IIsmSurfaceMemberRegion
    {
    }

    public partial interface IIsmCylinder3D : IIsmSurface3D
    {
    }

    public partial interface IIsmEllipticalCylinder3D : IIsmSurface3D
    {
    }

    public partial interface IIsmPlane3D : IIsmSurface3D
    {
    }

    public partial interface IIsmSteelDeck : IIsmSurfaceMemberMaterial
    {
    }

    public partial interface IIsmCompositeDeck : IIsmSurfaceMemberMaterial
    {
    }
}
