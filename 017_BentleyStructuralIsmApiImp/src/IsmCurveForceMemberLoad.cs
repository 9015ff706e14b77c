using System;
using Bentley.Structural.Ism.Api_3_0;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Api4 = Bentley.Structural.Ism.Api_4_0;
using Api5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
/// <summary>
/// Part of the <see cref="IsmForceMemberLoad"/> class hierarchy that provides
/// support for the <see cref="IsmCurveForceMemberLoad"/> API.
/// </summary>
public class IsmCurveForceMemberLoad : IsmForceMemberLoad, IIsmCurveForceMemberLoad, Api4.IIsmCurveForceMemberLoad, Api5.IIsmCurveForceMemberLoad
{
    /// <summary>
    /// static property holder info
    /// </summary>
    protected static IsmPropertyHolderInfo s_propertyHolderInfo;

    /// <summary>
    /// Static constructor
    /// </summary>
    static IsmCurveForceMemberLoad()
    {
        // The property layout is built once per type and shared by all instances; the API 5 object
        // type tags it for every interface version.
        s_propertyHolderInfo = new IsmPropertyHolderInfo(Api5.IsmObjectType.CurveForceMemberLoad, "IsmCurveForceMemberLoad");
        // This resolves to this class's own hiding method, which chains up through the load
        // hierarchy before adding the curve properties.
        InitializePropertyHolderInfo(s_propertyHolderInfo);
    }

    /// <summary>
    /// Force static init.
    /// </summary>
    public static void InitializeClass()
    { }

    /// <summary>
    /// Initializes process containing loaded properties.
    /// </summary>
    ///
    /// <param name="info">
    /// Create the loaded properties in this <see cref="IsmPropertyHolderInfo"/>
    /// </param>
    ///
    protected new static void InitializePropertyHolderInfo(IsmPropertyHolderInfo info)
    {
        // Inherited properties, including UseProjectedScale, must be registered before the
        // curve-specific ones are added.
        IsmForceMemberLoad.InitializePropertyHolderInfo(info);

        // Location is a 3D curve in global coordinates with a length unit, and the end forces and
        // moments are applied along it.
        info.AddEcGeometryProperty("Location", Api.V1, Api.V5, typeof(IsmCurve3D),
            PropertyGeometryType.Curve3D, PropertyCoordinateSystem.Global, PropertyEditability.Editable, "L");

        // Force0 and Force1 are the values at the two ends of the curve. They are global vectors
        // with force-per-length units, so they do not follow the curve's local axes.
        info.AddEcGeometryProperty("Force0", Api.V1, Api.V5, typeof(IsmPoint3D),
            PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable,
            "F_PER_L");

        info.AddEcGeometryProperty("Force1", Api.V1, Api.V5, typeof(IsmPoint3D),
            PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable,
            "F_PER_L");

        // The moment ends are global vectors like the forces, but they carry the unit tag "F"
        // instead of force per length.
        info.AddEcGeometryProperty("Moment0", Api.V1, Api.V5, typeof(IsmPoint3D),
            PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable,
            "F");

        info.AddEcGeometryProperty("Moment1", Api.V1, Api.V5, typeof(IsmPoint3D),
            PropertyGeometryType.Point3D, PropertyCoordinateSystem.GlobalVector, PropertyEditability.Editable,
            "F");
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IsmCurveForceMemberLoad"/> class
    /// containing an <see cref="IECInstance"/> and a <see cref="IsmModel"/> in
    /// which it is contained.
    /// </summary>
    ///
    /// <param name="ecInstance">
    /// enterprise class instance that contains data needed to create this object.
    /// </param>
    ///
    /// <param name="ismModel">
    /// The  <see cref="IsmModel"/> that this object belongs to.
    /// </param>
    ///
    public IsmCurveForceMemberLoad(IECInstance ecInstance, IsmModel ismModel)
        : base(ecInstance, ismModel)
    { }

    /// <summary>
    /// Return the Property holder info
    /// </summary>
    protected override IsmPropertyHolderInfo PropertyHolderInfo() { return s_propertyHolderInfo; }

    /// <summary>
    /// See <see cref="IsmForceMemberLoad.StandardsCheck"/>
    /// </summary>
    public override void StandardsCheck(IsmStandardsCheckResults checkResults)
    {
        // Call the base class
        base.StandardsCheck(checkResults);

        // Only the location and both end forces are required. The moments are not checked, so a
        // load may carry no moments at all.
        checkResults.CheckNonNull("Location.Required", this, Location, "Location must be set.");
        checkResults.CheckNonNull("Force0.Required", this, Force0, "Force0 must be set.");
        checkResults.CheckNonNull("Force1.Required", this, Force1, "Force1 must be set.");
    }

    /// <summary>
    /// IIsmCurveForceMemberLoad members
    /// </summary>

    /// <summary>
    /// Gets or Sets Location property
    /// </summary>
    public IsmCurve3D Location
    {
        // Returns null while the property is unset, which the standards check above reports.
        get { return (IsmCurve3D)GetProperty("Location"); }
        set { SetProperty("Location", value); }
    }
    IIsmCurve3D IIsmCurveForceMemberLoad.Location
    {
        get { return Location; }
        // Interface values are converted back to the concrete type through SC.Cast before being
        // stored, so all API versions share one stored curve.
        set { Location = SC.Cast(value); }
    }

    /// <summary>
    /// Gets or Sets Force0 property
    /// </summary>
    public IsmPoint3D Force0
    {
        get { return (IsmPoint3D)GetProperty("Force0"); }
        set { SetProperty("Force0", value); }
    }
    IIsmPoint3D IIsmCurveForceMemberLoad.Force0
    {
        get { return Force0; }
        set { Force0 = SC.Cast(value); }
    }

    /// <summary>
    /// Gets or Sets Force1 property
    /// </summary>
    public IsmPoint3D Force1
    {
        get { return (IsmPoint3D)GetProperty("Force1"); }
        set { SetProperty("Force1", value); }
    }
    IIsmPoint3D IIsmCurveForceMemberLoad.Force1
    {
        get { return Force1; }
        set { Force1 = SC.Cast(value); }
    }

    /// <summary>
    /// Checks if this loads forces and moments are uniform along the entire curve
    /// </summary>
    public bool IsUniformForceAndMoment()
    {
        // A missing force counts as non-uniform. Moments are optional: a load without moments at
        // either end is uniform when its forces are, and one moment without the other is not.
        if( Force0 == null || Force1 == null )
            return false;
        // Uniform means each pair of end values compares equal under IsmPoint3D.Equals; the force
        // pair and the moment pair must both match.
        return Force0.Equals( Force1 ) && ( Moment0 == null ? Moment1 == null : Moment0.Equals( Moment1 ) );
    }
    bool IIsmCurveForceMemberLoad.IsUniformForceAndMoment() { return IsUniformForceAndMoment(); }

    /// <summary>
    /// Gets or Sets Moment0 property
    /// </summary>
    public IsmPoint3D Moment0
    {
        get { return (IsmPoint3D)GetProperty("Moment0"); }
        set { SetProperty("Moment0", value); }
    }
    IIsmPoint3D IIsmCurveForceMemberLoad.Moment0
    {
        get { return Moment0; }
        set { Moment0 = SC.Cast(value); }
    }

    /// <summary>
    /// Gets or Sets Moment1 property
    /// </summary>
    public IsmPoint3D Moment1
    {
        get { return (IsmPoint3D)GetProperty("Moment1"); }
        set { SetProperty("Moment1", value); }
    }
    IIsmPoint3D IIsmCurveForceMemberLoad.Moment1
    {
        get { return Moment1; }
        set { Moment1 = SC.Cast(value); }
    }

    /// <summary>
    /// Sets this loads forces and moments to be the same for both ends
    /// </summary>
    public void SetUniformForceAndMoment(IsmPoint3D force, IsmPoint3D moment)
    {
        // Both ends receive the same argument objects, so IsUniformForceAndMoment returns true
        // afterwards unless the force is null.
        Force0 = force;
        Force1 = force;
        Moment0 = moment;
        Moment1 = moment;
    }
    void IIsmCurveForceMemberLoad.SetUniformForceAndMoment(IIsmPoint3D force, IIsmPoint3D moment)
    {
        // The version 3 interface arguments are converted to concrete points before the shared
        // implementation runs.
        SetUniformForceAndMoment(SC.Cast(force), SC.Cast(moment));
    }

    /// <summary>
    /// The API 4 members below forward to the same public properties and methods as the version 3
    /// members, so all versions share state.
    /// </summary>
    Api4.IIsmCurve3D Api4.IIsmCurveForceMemberLoad.Location
    {
        get { return Location; }
        set { Location = SC.Cast(value); }
    }
    Api4.IIsmPoint3D Api4.IIsmCurveForceMemberLoad.Force0
    {
        get { return Force0; }
        set { Force0 = SC.Cast(value); }
    }
    Api4.IIsmPoint3D Api4.IIsmCurveForceMemberLoad.Force1
    {
        get { return Force1; }
        set { Force1 = SC.Cast(value); }
    }
    Api4.IIsmPoint3D Api4.IIsmCurveForceMemberLoad.Moment0
    {
        get { return Moment0; }
        set { Moment0 = SC.Cast(value); }
    }
    Api4.IIsmPoint3D Api4.IIsmCurveForceMemberLoad.Moment1
    {
        get { return Moment1; }
        set { Moment1 = SC.Cast(value); }
    }
    bool Api4.IIsmCurveForceMemberLoad.IsUniformForceAndMoment() { return IsUniformForceAndMoment(); }
    void Api4.IIsmCurveForceMemberLoad.SetUniformForceAndMoment(Api4.IIsmPoint3D force, Api4.IIsmPoint3D moment)
    {
        SetUniformForceAndMoment(SC.Cast(force), SC.Cast(moment));
    }

    /// <summary>
    /// The API 5 members forward the same way as the API 4 ones.
    /// </summary>
    Api5.IIsmCurve3D Api5.IIsmCurveForceMemberLoad.Location
    {
        get { return Location; }
        set { Location = SC.Cast(value); }
    }
    Api5.IIsmPoint3D Api5.IIsmCurveForceMemberLoad.Force0
    {
        get { return Force0; }
        set { Force0 = SC.Cast(value); }
    }
    Api5.IIsmPoint3D Api5.IIsmCurveForceMemberLoad.Force1
    {
        get { return Force1; }
        set { Force1 = SC.Cast(value); }
    }
    Api5.IIsmPoint3D Api5.IIsmCurveForceMemberLoad.Moment0
    {
        get { return Moment0; }
        set { Moment0 = SC.Cast(value); }
    }
    Api5.IIsmPoint3D Api5.IIsmCurveForceMemberLoad.Moment1
    {
        get { return Moment1; }
        set { Moment1 = SC.Cast(value); }
    }
    bool Api5.IIsmCurveForceMemberLoad.IsUniformForceAndMoment() { return IsUniformForceAndMoment(); }
    void Api5.IIsmCurveForceMemberLoad.SetUniformForceAndMoment(Api5.IIsmPoint3D force, Api5.IIsmPoint3D moment)
    {
        SetUniformForceAndMoment(SC.Cast(force), SC.Cast(moment));
    }
}
}
