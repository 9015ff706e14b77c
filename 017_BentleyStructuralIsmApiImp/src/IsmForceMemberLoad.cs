using Bentley.Structural.Ism.Api_3_0;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using System.Collections.Generic;
using Api4 = Bentley.Structural.Ism.Api_4_0;
using Api5 = Bentley.Structural.Ism.Api_5_0;

namespace Bentley.Structural.Ism.ApiImp
{
/// <summary>
/// Part of the <see cref="IsmMemberLoad"/> class hierarchy that provides
/// support for the <see cref="IsmForceMemberLoad"/> API.
/// </summary>
public abstract class IsmForceMemberLoad : IsmMemberLoad, IIsmForceMemberLoad, Api4.IIsmForceMemberLoad, Api5.IIsmForceMemberLoad
{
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
        // The base registrations run first so this type only adds its own property on top of the
        // inherited set held in the same info object.
        IsmMemberLoad.InitializePropertyHolderInfo(info);

        // UseProjectedScale is editable from API V1 through V5, so every interface version below
        // can read and write it.
        info.AddEcBoolProperty("UseProjectedScale", Api.V1, Api.V5, PropertyEditability.Editable);
    }

    /// <summary>
    /// Initializes a new instance of the <see cref="IsmForceMemberLoad"/> class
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
    public IsmForceMemberLoad(IECInstance ecInstance, IsmModel ismModel)
        : base(ecInstance, ismModel)
    { }

    /// <summary>
    /// See <see cref="IsmMemberLoad.DoCommand"/>
    /// </summary>
    protected override object DoCommand(string command, object[] parameters, Api apiVersion)
    {
        // Force loads add no commands of their own, so every command goes to the member-load
        // handling.
        return base.DoCommand(command, parameters, apiVersion);
    }

    /// <summary>
    /// See <see cref="IsmMemberLoad.SupportsCommand"/>
    /// </summary>
    public override bool SupportsCommand(string command, Api apiVersion)
    {
        return base.SupportsCommand(command, apiVersion);
    }

    /// <summary>
    /// See <see cref="IsmMemberLoad.StandardsCheck"/>
    /// </summary>
    public override void StandardsCheck(IsmStandardsCheckResults checkResults)
    {
        // Call the base class
        base.StandardsCheck(checkResults);
    }

    /// <summary>
    /// IIsmForceMemberLoad members
    /// </summary>

    /// <summary>
    /// Gets or Sets UseProjectedScale property
    /// </summary>
    public bool? UseProjectedScale
    {
        // The nullable cast lets an unset property come back as null rather than false, so callers
        // can tell "not given" from "false".
        get { return (bool?)GetProperty("UseProjectedScale"); }
        set { SetProperty("UseProjectedScale", value); }
    }
    /// <summary>
    /// All three API versions forward to the one public property, so they share a single stored
    /// value.
    /// </summary>
    bool? IIsmForceMemberLoad.UseProjectedScale
    {
        get { return UseProjectedScale; }
        set { UseProjectedScale = value; }
    }
    bool? Api4.IIsmForceMemberLoad.UseProjectedScale
    {
        get { return UseProjectedScale; }
        set { UseProjectedScale = value; }
    }
    bool? Api5.IIsmForceMemberLoad.UseProjectedScale
    {
        get { return UseProjectedScale; }
        set { UseProjectedScale = value; }
    }

    /// <summary>
    /// Copy shadow id from member to load
    /// </summary>
    public bool CopyShadowId(double tolerance)
    {
        // The two lists are parallel: the tolerance at each index applies to the property name at
        // the same index, so entries must be added in pairs.
        List<string> shadowMatchPropScalars = new List<string>();
        List<ShadowPropertyTolerance> shadowMatchPropTolerances = new List<ShadowPropertyTolerance>();
        shadowMatchPropScalars.Add("Member");
        // Member and LoadCase must match exactly (tolerance 0.0), while Location only needs to
        // agree within the caller's tolerance.
        shadowMatchPropTolerances.Add(ShadowPropertyTolerance.New(0.0));
        shadowMatchPropScalars.Add("LoadCase");
        shadowMatchPropTolerances.Add(ShadowPropertyTolerance.New(0.0));
        shadowMatchPropScalars.Add("Location");
        shadowMatchPropTolerances.Add(ShadowPropertyTolerance.New(tolerance));
        return IsmShadowModelUtilities.CopyShadowId(this, shadowMatchPropScalars, shadowMatchPropTolerances);
    }
    /// <summary>
    /// Every API version goes through the same matching rules.
    /// </summary>
    bool IIsmForceMemberLoad.CopyShadowId(double tolerance) { return CopyShadowId(tolerance); }
    bool Api4.IIsmForceMemberLoad.CopyShadowId(double tolerance) { return CopyShadowId(tolerance); }
    bool Api5.IIsmForceMemberLoad.CopyShadowId(double tolerance) { return CopyShadowId(tolerance); }

}
}
