using WellaNor;

namespace ZensaTia
{
    using System;
    using System.Collections.Generic;

    using System.Runtime.InteropServices;
    using Bentley.Structural.Ism.Api_5_0;

    ///-----------------------------------------------------------------------------------------
    ///
    /// <summary>
    /// The .Net version of a lapped top rectangle tie rebar. See method descriptions for
    /// important information about creating objects with the correct geometry.
    /// </summary>
    ///
    ///-----------------------------------------------------------------------------------------
    [ComVisible(false)]
    public class CIIsmLappedTopRectangleTieRebar : ITypeCast, IIsmLappedTopRectangleTieRebar
    {
        /// <summary>
        /// The one model object this adapter wraps. Every member casts this reference to the
        /// interface it needs, and every GetInterface overload returns it, so all views of this
        /// adapter unwrap to the same instance.
        /// </summary>
        Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar mIIsmLappedTopRectangleTieRebar;

        CIIsmLappedTopRectangleTieRebar_Depth mDepth;
        CIIsmLappedTopRectangleTieRebar_Width mWidth;
        CIIsmLappedTopRectangleTieRebar_Spacing mSpacing;
        CIIsmLappedTopRectangleTieRebar_ActualSpacing mActualSpacing;
        CIIsmLappedTopRectangleTieRebar_SpaceCount mSpaceCount;
        CIIsmLappedTopRectangleTieRebar_StartHookDirection mStartHookDirection;
        CIIsmLappedTopRectangleTieRebar_EndHookDirection mEndHookDirection;
        CIIsmLappedTopRectangleTieRebar_AutoBarCount mAutoBarCount;
        CIIsmLappedTopRectangleTieRebar_AutoDetailedLength mAutoDetailedLength;
        CIIsmLappedTopRectangleTieRebar_AutoLayoutLength mAutoLayoutLength;
        CIIsmLappedTopRectangleTieRebar_AutoGroupBarWeight mAutoGroupBarWeight;
        CIIsmLappedTopRectangleTieRebar_CustomStartHookRadius mCustomStartHookRadius;
        CIIsmLappedTopRectangleTieRebar_CustomEndHookRadius mCustomEndHookRadius;
        CIIsmLappedTopRectangleTieRebar_CustomStartHookExtension mCustomStartHookExtension;
        CIIsmLappedTopRectangleTieRebar_CustomEndHookExtension mCustomEndHookExtension;
        CIIsmLappedTopRectangleTieRebar_Use mUse;
        CIIsmLappedTopRectangleTieRebar_StartHook mStartHook;
        CIIsmLappedTopRectangleTieRebar_EndHook mEndHook;

        /// <summary>
        /// Every wrapper built here receives the constructor argument itself, not the field.
        /// Assigning the field first is therefore not needed for the wrappers, but both must see
        /// the same object.
        /// </summary>
        public CIIsmLappedTopRectangleTieRebar(Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar IIsmLappedTopRectangleTieRebar)
        {
            mIIsmLappedTopRectangleTieRebar = IIsmLappedTopRectangleTieRebar;

            // Each nullable-valued property gets one wrapper, created once here. Repeated reads of
            // Depth, Width, Spacing and so on return that same wrapper instance.
            mDepth = new CIIsmLappedTopRectangleTieRebar_Depth(IIsmLappedTopRectangleTieRebar);
            mWidth = new CIIsmLappedTopRectangleTieRebar_Width(IIsmLappedTopRectangleTieRebar);
            mSpacing = new CIIsmLappedTopRectangleTieRebar_Spacing(IIsmLappedTopRectangleTieRebar);
            mActualSpacing = new CIIsmLappedTopRectangleTieRebar_ActualSpacing(IIsmLappedTopRectangleTieRebar);
            mSpaceCount = new CIIsmLappedTopRectangleTieRebar_SpaceCount(IIsmLappedTopRectangleTieRebar);
            mStartHookDirection = new CIIsmLappedTopRectangleTieRebar_StartHookDirection(IIsmLappedTopRectangleTieRebar);
            mEndHookDirection = new CIIsmLappedTopRectangleTieRebar_EndHookDirection(IIsmLappedTopRectangleTieRebar);
            mAutoBarCount = new CIIsmLappedTopRectangleTieRebar_AutoBarCount(IIsmLappedTopRectangleTieRebar);
            mAutoDetailedLength = new CIIsmLappedTopRectangleTieRebar_AutoDetailedLength(IIsmLappedTopRectangleTieRebar);
            mAutoLayoutLength = new CIIsmLappedTopRectangleTieRebar_AutoLayoutLength(IIsmLappedTopRectangleTieRebar);
            mAutoGroupBarWeight = new CIIsmLappedTopRectangleTieRebar_AutoGroupBarWeight(IIsmLappedTopRectangleTieRebar);
            mCustomStartHookRadius = new CIIsmLappedTopRectangleTieRebar_CustomStartHookRadius(IIsmLappedTopRectangleTieRebar);
            mCustomEndHookRadius = new CIIsmLappedTopRectangleTieRebar_CustomEndHookRadius(IIsmLappedTopRectangleTieRebar);
            mCustomStartHookExtension = new CIIsmLappedTopRectangleTieRebar_CustomStartHookExtension(IIsmLappedTopRectangleTieRebar);
            mCustomEndHookExtension = new CIIsmLappedTopRectangleTieRebar_CustomEndHookExtension(IIsmLappedTopRectangleTieRebar);
            mUse = new CIIsmLappedTopRectangleTieRebar_Use(IIsmLappedTopRectangleTieRebar);
            mStartHook = new CIIsmLappedTopRectangleTieRebar_StartHook(IIsmLappedTopRectangleTieRebar);
            mEndHook = new CIIsmLappedTopRectangleTieRebar_EndHook(IIsmLappedTopRectangleTieRebar);
        }

        #region IIsmLappedTopRectangleTieRebar Members

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The vertical depth of the rectangle.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble Depth
        {
            get { return mDepth; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The horizontal width of the rectangle.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble Width
        {
            get { return mWidth; }
        }

        #endregion

        #region IIsmPerpendicularRebar Members

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// Returns the rebar bar shape as a spatial curve in project coordinates.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        IIsmCurve3D IIsmPerpendicularRebar.BarShape
        {
            // The underlying property is read twice, once for the null test and once to wrap it. A
            // null shape comes back as null rather than as a wrapper around null. A fresh wrapper
            // is made on each read, so two reads are never the same reference.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).BarShape == null ? null : new CIIsmCurve3D(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).BarShape); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// Returns the rebar planar bar shape as a planar curve located in the S-T plane
        /// of the layout plane (in UV).
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        IIsmCurve2D IIsmPerpendicularRebar.PlanarBarShape
        {
            // Same pattern as BarShape: a null planar shape stays null, and every read allocates a
            // new 2D curve wrapper.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).PlanarBarShape == null ? null : new CIIsmCurve2D(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).PlanarBarShape); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// Returns the S-axis direction vector for this rebar.  The S-axis is the horizontal
        /// axis in the rebar layout plane which is defined by the U-V axes. The rebar should be
        /// wrapped horizontally starting from the rebar layout path in the positive S-axis
        /// direction.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        IIsmPoint3D IIsmPerpendicularRebar.SAxis
        {
            // The axis is returned as a new point wrapper on every read. Compare axes by value,
            // not by reference.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).SAxis == null ? null : new CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).SAxis); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// Returns the T-axis direction vector for this rebar.  The T-axis is the vertical axis
        /// in the rebar layout plane which is defined by the U-V axes. The rebar should be
        /// wrapped vertically starting from the rebar layout path using consecutive shifts in
        /// the T-axis direction equal to the rebar spacing.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        IIsmPoint3D IIsmPerpendicularRebar.TAxis
        {
            // Same as SAxis: a null T-axis is passed back as null, otherwise a new wrapper is made
            // on each read.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).TAxis == null ? null : new CIIsmPoint3D(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).TAxis); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// Gets or sets the layout path.
        /// </summary>
        ///
        /// <remarks>
        /// Setting the layout path for this rebar forces an update on the <see cref="IIsmCurve3D"/>
        /// returned by <see cref="BarShape"/> and the positions returned by <see cref="IIsmRebar.Members"/>
        /// will also be updated. The <paramref name="value"/> used must be a curve that is always
        /// open. Setting layout path must mantain the curve type of <see cref="BarShape"/>.
        /// Will throw <see cref="IsmArgumentException"/> if <paramref name="value"/>
        /// is null or is invalid according to <see cref="IIsmPerpendicularRebar.HasPerpendicularLayout"/>
        /// or <see cref="IIsmPerpendicularRebar.HasSkewLayout"/>.
        /// Will throw <see cref="IsmCommonException"/> if the layout path is already set or the analytical model has been created.
        /// </remarks>
        ///
        ///-----------------------------------------------------------------------------------------
        IIsmCurve3D IIsmPerpendicularRebar.LayoutPath
        {
            // A layout path that has not been set reads as null here, not as an empty curve
            // wrapper.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).LayoutPath == null ? null : new CIIsmCurve3D(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).LayoutPath); }
            // The incoming curve is unwrapped with GetInterface before the model sees it, so the
            // value is dereferenced here. The model's own checks (open curve, layout kind, already
            // set) run only after that unwrapping.
            set { ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).LayoutPath = value.GetInterface(); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The spacing setup used to determine how the rebar is repeated.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble Spacing
        {
            // Returns the cached wrapper built in the constructor; no model call happens here.
            get { return mSpacing; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// Reports the actual longitudinal spacing of bars in the rectangle.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble ActualSpacing
        {
            get { return mActualSpacing; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The spacing setup used to determine how the rebar is repeated.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableInt SpaceCount
        {
            get { return mSpaceCount; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The relative direction of the start hook, if any, in the positive S direction.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble StartHookDirection
        {
            get { return mStartHookDirection; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The relative direction of the end hook, if any,  in the positive S direction.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble EndHookDirection
        {
            get { return mEndHookDirection; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// Returns the start hook axes of a potentially orientated start hook, null hook or a hook with default orientation in relation to the bar shape.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookLocalAxes
        {
            // The hook-axes getters all follow one rule: a null axes object from the model is
            // passed on as null, otherwise a new wrapper is made per read.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).StartHookLocalAxes == null ? null : new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).StartHookLocalAxes); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// Returns the start hook global axes of a potentially orientated start hook, null hook or a hook with default orientation in relation to the bar shape.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        IIsmRebarHookAxes IIsmPerpendicularRebar.StartHookGlobalAxes
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).StartHookGlobalAxes == null ? null : new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).StartHookGlobalAxes); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// Returns the end hook axes of an potentially orientated end hook, null hook or a hook with default orientation in relation to the bar shape.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookLocalAxes
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).EndHookLocalAxes == null ? null : new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).EndHookLocalAxes); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// Returns the end hook global axes of an potentially orientated end hook, null hook or a hook with default orientation in relation to the bar shape.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        IIsmRebarHookAxes IIsmPerpendicularRebar.EndHookGlobalAxes
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).EndHookGlobalAxes == null ? null : new CIIsmRebarHookAxes(((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).EndHookGlobalAxes); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The number of bars that will be placed in the top of the tied rectangle
        /// when it is fully detailed based on the current values of the
        /// <see cref="IIsmSpanningMember">IIsmSpanningMember's</see> assigned to it
        /// and the <see cref="ActualSpacing"/>.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableInt AutoBarCount
        {
            get { return mAutoBarCount; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The overall length of the bars in the top of the tied rectangle when it is fully detailed
        /// based on the current values of the <see cref="IIsmSpanningMember">IIsmSpanningMember's</see>
        /// assigned to it and the <see cref="ActualSpacing"/>.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble AutoDetailedLength
        {
            get { return mAutoDetailedLength; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The overall length of the layout path used to detail the tied rectangular rebar.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble AutoLayoutLength
        {
            get { return mAutoLayoutLength; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The total weight of all the bars claculated based on the current detailed bar count
        /// and the weight per unit length of the detailed shape.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble AutoGroupBarWeight
        {
            get { return mAutoGroupBarWeight; }
        }

        #endregion

        #region IIsmRebar members

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// Returns an array of custom bend radii used to control the bend radia between barcode
        /// segments. A singleton array being used to define a uniform radius for all segments with a custom
        /// radius value. A array with an identical value set for all the segments, except the start and end
        /// hooks, as the bars custom radius, to allow the retrieval of information on the
        /// current radius setting for the bar even only a singleton array was set for this
        /// parameter in quesion.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        WellaNor.IList_double_ IIsmRebar.CustomBendRadii
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).CustomBendRadii == null ? null : new CIList_double_(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).CustomBendRadii); }
            // The list is unwrapped before assignment, so the model receives its own list type,
            // not this adapter's wrapper.
            set { ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).CustomBendRadii = value.GetInterface(); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The custom radius that will be used for the bend radius of the start hook.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble CustomStartHookRadius
        {
            get { return mCustomStartHookRadius; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The custom radius that will be used for the bend radius of the end hook.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble CustomEndHookRadius
        {
            get { return mCustomEndHookRadius; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The custom extension that will be used for the hook extension of the start hook.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble CustomStartHookExtension
        {
            get { return mCustomStartHookExtension; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The custom extension that will be used for the hook extension of the end hook.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableDouble CustomEndHookExtension
        {
            get { return mCustomEndHookExtension; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The <see cref="IIsmRebarMaterial"/> object for this rebar.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        IIsmRebarMaterial IIsmRebar.Material
        {
            // A rebar with no material reads as null, not as an empty material wrapper.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).Material == null ? null : new CIIsmRebarMaterial(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).Material); }
            // The material wrapper is unwrapped to the model interface before assignment.
            set { ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).Material = value.GetInterface(); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The <see cref="IsmRebarUse">use of the rebar</see> in the top of the tied rectangle.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableIsmRebarUse Use
        {
            get { return mUse; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The <see cref="IIsmRebarCage">cage</see> this rebar is assigned to.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        IIsmRebarCage IIsmRebar.Cage
        {
            // A rebar not assigned to a cage reads as null.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).Cage == null ? null : new CIIsmRebarCage(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).Cage); }
            // The cage is unwrapped before assignment, the same as Material.
            set { ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).Cage = value.GetInterface(); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// Gets the assigned members.
        /// </summary>
        ///
        /// <remarks>
        /// Return null if there are no assigned members.
        /// </remarks>
        ///
        ///-----------------------------------------------------------------------------------------
        IList_IIsmSpanningMember_ IIsmRebar.Members
        {
            // When the model reports no assigned members this returns null, not an empty list, so
            // callers must test for null before iterating.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).Members == null ? null : new CIList_IIsmSpanningMember_(((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).Members); }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The start hook for the top of the tied rectangle, if any.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableIsmRebarHook StartHook
        {
            get { return mStartHook; }
        }

        ///-----------------------------------------------------------------------------------------
        ///
        /// <summary>
        /// The end hook for the top of the tied rectangle, if any.
        /// </summary>
        ///
        ///-----------------------------------------------------------------------------------------
        public INullableIsmRebarHook EndHook
        {
            get { return mEndHook; }
        }

        #endregion

        #region IIsmObject Members

        /// <summary>
        /// Gets a unique string ID of the object.
        /// </summary>
        public string Id
        {
            // Strings and flags from the model are returned as they are, with no wrapping or
            // copying in this adapter.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).Id; }
        }

        /// <summary>
        /// Gets the short ID of the object.
        /// </summary>
        public string ShortId
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).ShortId; }
        }

        /// <summary>
        /// Returns <c>true</c> if this is a valid, non-null ISM object.
        /// </summary>
        public bool IsValid
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).IsValid; }
        }

        /// <summary>
        /// Gets the model that this object belongs to.
        /// </summary>
        IIsmModel IIsmObject.Model
        {
            // The owning model is wrapped anew on each read; a null model stays null.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).Model == null ? null : new CIIsmModel(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).Model); }
        }

        /// <summary>
        /// Gets the ISM object type of this ISM object
        /// </summary>
        IsmObjectType IIsmObject.IsmType
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).IsmType; }
        }

        /// <summary>
        /// This gets and sets the name of the ISM object.
        /// </summary>
        public string Name
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).Name; }
            // The name is forwarded unchanged; any validation belongs to the model.
            set { ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).Name = value; }
        }

        ///
        /// <summary>
        /// Gets whether this is a sub-object
        /// </summary>
        ///
        public bool IsSubObject
        {
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).IsSubObject; }
        }

        ///
        /// <summary>
        /// Gets the assinged shadow object, typically used for board models
        /// </summary>
        IIsmObject IIsmObject.ShadowObject
        {
            // When no shadow object is assigned this is null. The shadow is wrapped as a plain
            // object, not as a rebar.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).ShadowObject == null ? null : new CIIsmObject(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).ShadowObject); }
        }

        /// <summary>
        /// Gets the list of SubStructures this object is assigned to.
        /// </summary>
        IList_IIsmSubStructure_ IIsmObject.AssignedToSubStructures
        {
            // When the model gives no sub-structure list this returns null, not an empty list.
            get { return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).AssignedToSubStructures == null ? null : new CIList_IIsmSubStructure_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).AssignedToSubStructures); }
        }

        #endregion

        #region .Net-Interop specific

        /// <summary>
        /// Return the original Ism.Com interface for internal use.
        /// </summary>
        [ComVisible(false)]
        public Bentley.Structural.Ism.Api_5_0.IIsmLappedTopRectangleTieRebar GetInterface()
        {
            // This public overload and the explicit GetInterface overloads below all return the
            // same stored reference.
            return mIIsmLappedTopRectangleTieRebar;
        }

        /// <summary>
        /// Sets S and T axis.
        /// </summary>
        /// <remarks>
        /// S, T axis must be perpendicular. Will throw IsmArgumentException if either of the arguments is null or
        /// if arguments are not perpendicular. Will throw IsmCommonException if layout path is set.
        /// </remarks>
        void IIsmPerpendicularRebar.SetSAxisTAxis( IIsmPoint3D sAxis,  IIsmPoint3D tAxis)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).SetSAxisTAxis( sAxis.GetInterface(),  tAxis.GetInterface());
        }

        /// <summary>
        /// Returns whether the layout is skew orientated to the barshape defined by the X-axis.
        /// </summary>
        bool IIsmPerpendicularRebar.HasSkewLayout()
        {
            // Forwards directly. The LayoutPath setter's remarks rely on this and
            // HasPerpendicularLayout to decide whether a path is valid.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).HasSkewLayout();
        }

        /// <summary>
        /// Returns whether the layout is perpendicular to the barshape, defined by the X-axis.
        /// </summary>
        bool IIsmPerpendicularRebar.HasPerpendicularLayout()
        {
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).HasPerpendicularLayout();
        }

        /// <summary>
        /// Calculates the combined rebar bar count.
        /// </summary>
        /// <remarks>
        /// Returns null if this spacing is not auto or if an assigned spacing has no detailing count information or
        /// if there are no spacings assigned.
        /// </remarks>
        INullableInt IIsmPerpendicularRebar.CalculateBarCount()
        {
            // The model returns a Nullable<int>. An empty result is turned into null rather than
            // into a wrapper holding no value, so callers can check for null alone.
            System.Nullable<int> indirectReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).CalculateBarCount();
            if (!indirectReturnValue .HasValue )
            {
                return null;
            }
            // Only a value that is present reaches the wrapper.
            return new CINullableInt( indirectReturnValue);
        }

        /// <summary>
        /// Calculates the combined rebar detailed length.
        /// </summary>
        /// <remarks>
        /// Returns null if this spacing is not auto or if an assigned spacing has no detailing count information or
        /// if there are no spacings assigned.
        /// </remarks>
        INullableDouble IIsmPerpendicularRebar.CalculateDetailedLength()
        {
            // Same lifting as CalculateBarCount: a detailed length with no value becomes null.
            System.Nullable<double> indirectReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).CalculateDetailedLength();
            if (!indirectReturnValue .HasValue )
            {
                return null;
            }
            return new CINullableDouble( indirectReturnValue);
        }

        /// <summary>
        /// Calculates the combined rebar layout length.
        /// </summary>
        /// <remarks>
        /// Returns null if this spacing is not auto or if the layout path is empty.
        /// </remarks>
        INullableDouble IIsmPerpendicularRebar.CalculateLayoutLength()
        {
            // A layout length with no value (for example, an empty layout path per the remarks)
            // becomes null.
            System.Nullable<double> indirectReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).CalculateLayoutLength();
            if (!indirectReturnValue .HasValue )
            {
                return null;
            }
            return new CINullableDouble( indirectReturnValue);
        }

        /// <summary>
        /// Calculates the combined rebar group bar weight.
        /// </summary>
        /// <remarks>
        /// Returns null if this spacing is not auto or if an assigned spacing has no detailing count information or
        /// if there are no spacings assigned.
        /// </remarks>
        INullableDouble IIsmPerpendicularRebar.CalculateGroupBarWeight()
        {
            // A group weight with no value becomes null; otherwise it is wrapped as a nullable
            // double.
            System.Nullable<double> indirectReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).CalculateGroupBarWeight();
            if (!indirectReturnValue .HasValue )
            {
                return null;
            }
            return new CINullableDouble( indirectReturnValue);
        }

        /// <summary>
        /// Adjusts LayoutPath, SAxis and TAxis values so that TAxis points based on the current LayoutPath orientation.
        /// </summary>
        void IIsmPerpendicularRebar.PutInStandardForm()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).PutInStandardForm();
        }

        /// <summary>
        /// Flips LayoutPath from starting to ending (flips curve direction).
        /// </summary>
        /// <remarks>
        /// Return true on success.
        /// </remarks>
        bool IIsmPerpendicularRebar.FlipLayoutPath()
        {
            // The success flag from the model is returned unchanged; this adapter adds no fallback
            // on false.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).FlipLayoutPath();
        }

        /// <summary>
        /// Flips SAxis direction.
        /// </summary>
        /// <remarks>
        /// Return true on success.
        /// </remarks>
        bool IIsmPerpendicularRebar.FlipSAxis()
        {
            // Forwards the flip; a false result is passed straight back to the caller.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).FlipSAxis();
        }

        /// <summary>
        /// Copies the layout path from the shadow object.
        /// </summary>
        /// <remarks>
        /// If null, take default, which is zero tolerance. Return true on success.
        /// </remarks>
        bool IIsmPerpendicularRebar.CopyShadowLayoutPath(double rTolerance, double sTolerance, double tTolerance)
        {
            // The three tolerances are passed through exactly as given; any defaulting happens in
            // the model.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).CopyShadowLayoutPath(rTolerance, sTolerance, tTolerance);
        }

        /// <summary>
        /// Copies shape dimensions from the shadow object.
        /// </summary>
        /// <remarks>
        /// If null, take default, which is zero tolerance. Returns true on success. Shadow length is what is measured
        /// against the real length. For wall rebar, the shadow is always the same as the real, including hooks.
        /// For board, the shadow is the same as the corresponding shadow wall rebar, but does not include hooks.
        /// </remarks>
        bool IIsmPerpendicularRebar.CopyShadowShapeDimensions(double lengthTolerance, double angleTolerance)
        {
            // Length and angle tolerances reach the model unchanged.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar)mIIsmLappedTopRectangleTieRebar).CopyShadowShapeDimensions(lengthTolerance, angleTolerance);
        }

        #endregion

        #region IIsmRebar Members

        /// <summary>
        /// Adds a spanning (gives structural support) member to the list of members that this
        /// rebar is assigned to.
        /// </summary>
        /// <param name="member">Spanning member to be added.</param>
        /// <returns><c>true</c> on success, <c>false</c> on failure.</returns>
        /// <remarks>
        /// Will throw <see cref="IsmArgumentException"/> if <paramref name="member"/>
        /// is null or is the same object as this rebar.
        /// </remarks>
        bool IIsmRebar.AddMember( IIsmSpanningMember member)
        {
            // The member is unwrapped before the model call, so the model's argument checks see
            // the model object.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).AddMember( member.GetInterface());
        }

        /// <summary>
        /// Removes a spanning (gives structural support) member from the list of members that this
        /// rebar is assigned to.
        /// </summary>
        /// <param name="member">Spanning member to be removed.</param>
        /// <returns><c>true</c> on success, <c>false</c> on failure.</returns>
        /// <remarks>
        /// Will throw <see cref="IsmArgumentException"/> if <paramref name="member"/>
        /// is null or if <paramref name="member"/> is not assigned to this spanning member.
        /// </remarks>
        bool IIsmRebar.RemoveMember( IIsmSpanningMember member)
        {
            // Unwrapped the same way as AddMember; the model decides whether the member is
            // assigned.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmRebar)mIIsmLappedTopRectangleTieRebar).RemoveMember( member.GetInterface());
        }
#endregion

        #region IIsmObject Members

        /// <summary>
        /// Removes the object from the model.
        /// </summary>
        void IIsmObject.RemoveFromModel()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).RemoveFromModel();
        }
                
        /// <summary>
        /// Returns a string that can be used to identify the object in error reports. e.g. "Beam B123"
        /// </summary>
        string IIsmObject.ErrorReportingTag(bool longTag)
        {
            // The longTag flag is forwarded; the tag text comes entirely from the model.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).ErrorReportingTag(longTag);
        }

        /// <summary>
        /// Copies the property from the shadow object.
        /// </summary>
        /// <returns><c>false</c> if the shadow or property doesn't exist.</returns> 
        bool IIsmObject.CopyShadowProperty(string propertyName)
        {
            // The property name is forwarded unchanged; a false result covers both a missing
            // shadow and a missing property.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).CopyShadowProperty(propertyName);
        }

        /// <summary>
        /// Copies all properties from the shadow object.
        /// </summary>
        /// <returns><c>false</c> if the shadow doesn't exist, or <c>true</c> otherwise.</returns>
        bool IIsmObject.CopyAllShadowProperties()
        {
            // Returns false when no shadow exists, as reported by the model.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).CopyAllShadowProperties();
        }

        /// <summary>
        /// Returns <c>true</c> if this object supports the given command parameter with the specified arguments.
        /// This includes commands and Data property keywords.
        /// </summary>
        bool IIsmObject.SupportsCommand(string command)
        {
            // The command name is forwarded unchanged; lookup rules belong to the model.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).SupportsCommand(command);
        }

        /// <summary>
        /// Executes the method or property command on this object with the specified arguments.
        /// </summary>
        /// <remarks>
        /// <para>
        /// This command can be used to call either methods or properties of an object.
        /// Some methods can only be accessed via the Script command interface.
        /// </para>
        /// <para>You can check if the command is available by querying the
        /// <see cref="IIsmObject.Commands"/> collection or the
        /// <see cref="IIsmObject.SupportsCommand(string)">SupportsCommand</see> method.
        /// Consult the Ism scripting documentation for details.
        /// </para>
        /// </remarks>
        /// <param name="command">Name of the method or property to execute.</param>
        /// <param name="parameters">Object array containing any parameters</param>
        /// <returns>Returns an object, null if the method or query result does not apply</returns>
        object IIsmObject.Command(string command, Object_Array parameters)
        {
            // The parameter array is unwrapped, and the result is returned as a raw object without
            // wrapping. Callers therefore receive model-side types.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).Command(command, parameters.GetInterface());
        }

        /// <summary>
        /// Return true if this object is deeply equal to the other object.
        /// </summary>
        bool IIsmObject.EquivalentTo(IIsmObject otherObject)
        {
            // The other object is unwrapped first, so equivalence is decided between two model
            // objects.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).EquivalentTo(otherObject.GetInterface());
        }

        /// <summary>
        /// Compare this object to other, returning a string with the
        /// differences or a empty string if no differences were found.
        /// </summary>
        string IIsmObject.DifferencesFrom(IIsmObject otherObject)
        {
            // The model's difference text is returned as is; no differences gives an empty string.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).DifferencesFrom(otherObject.GetInterface());
        }

        /// <summary>
        /// Perform the ISM standards check and return a list of errors.
        /// </summary>
        /// <param name="skipChecks">Specify checks to skip.</param>
        IList_IIsmStandardsError_ IIsmObject.StandardsCheck(IEnumerable_string_ skipChecks)
        {
            // The skip list is unwrapped and cast to IEnumerable<string> for the model. The result
            // is always wrapped with no null test, so this method never returns null itself.
            return new CIList_IIsmStandardsError_(((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).StandardsCheck((IEnumerable<string>)skipChecks.GetInterface()));
        }

        /// <summary>
        /// Assigns this object to a <see cref="IIsmSubStructure">sub-structure</see>.
        /// </summary>
        /// <seealso cref="IIsmSubStructure"/>
        /// <param name="subStructure"><see cref="IIsmSubStructure">Sub-structure</see> to assign this object to</param>
        void IIsmObject.AssignToSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).AssignToSubStructure(subStructure.GetInterface());
        }

        /// <summary>
        /// Removes this object from a <see cref="IIsmSubStructure">sub-structure</see>.
        /// </summary>
        /// <seealso cref="IIsmSubStructure"/>
        /// <param name="subStructure"><see cref="IIsmSubStructure">Sub-structure</see> to remove this object from</param>
        void IIsmObject.RemoveFromSubStructure(IIsmSubStructure subStructure)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmObject)mIIsmLappedTopRectangleTieRebar).RemoveFromSubStructure(subStructure.GetInterface());
        }

        #endregion

        #region IIsmPropertyHolder Members

        /// <summary>
        /// Get the value for a drawable property.
        /// </summary>
        /// <returns>Use the "as" operator to determine the returned value's type. Common Types are
        /// string, double, Ism.Api.Com.ColorRef, Ism.Api.Com.LineStyle, Ism.Api.Com.LineWeight,
        /// Ism.Api.Com.FillStyle, Ism.Api.Com.ImageFile, Ism.Api.Com.HatchPattern</returns>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        object IIsmPropertyHolder.GetProperty(string propertyName)
        {
            // The value is returned as the model's raw object, so callers use "as" to find its
            // type.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).GetProperty(propertyName);
        }

        /// <summary>
        /// Get the value for a drawable / drawable-text property, with a default fallback
        /// </summary>
        /// <returns>Returns the property's value is set, the provided default-value otherwise.
        /// Use the "as" operator to determine the returned value's type. Common Types are
        /// string, double, Ism.Api_5_0.Com.ColorRef, Ism.Api_5_0.Com.LineStyle, Ism.Api_5_0.Com.LineWeight,
        /// Ism.Api_5_0.Com.FillStyle, Ism.Api_5_0.Com.ImageFile, Ism.Api_5_0.Com.HatchPattern</returns>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        object IIsmPropertyHolder.GetPropertyOrDefault(string propertyName, object defaultValue)
        {
            // The default value is handed to the model, which chooses between it and the stored
            // value.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).GetPropertyOrDefault(propertyName, defaultValue);
        }

        /// <summary>
        /// Set the value for a drawable or drawable-text property.
        /// </summary>
        /// <returns>
        /// A drawable property can be set to:
        /// <list>
        ///   <item>Double: interpreted as a millimeter value.</item>
        ///   <item>String: with number plus unit (in or mm).</item>
        ///   <item>String: or a valid ColorRef, LineStyle, LineWeight, FillStyle, ImageFile, or HatchPattern
        ///     saved color name; or ByLayer, ByCategory...</item>
        ///   <item>ColorRef: or other relevant COM types, e.g., LineStyle, LineWeight, FillStyle, ImageFile, or HatchPattern.</item>
        /// </list>
        /// </returns>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        void IIsmPropertyHolder.SetProperty(string propertyName, object value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).SetProperty(propertyName, value);
        }

        /// <summary>
        /// Return true if the property is supported.
        /// </summary>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        bool IIsmPropertyHolder.IsPropertySupported(string propertyName)
        {
            // Forwards the support check with the name unchanged.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).IsPropertySupported(propertyName);
        }

        /// <summary>
        /// Return true if a value has been assigned to the given property.
        /// </summary>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        bool IIsmPropertyHolder.IsPropertyDefined(string propertyName)
        {
            // Defined means a value has been assigned, which is stricter than supported.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).IsPropertyDefined(propertyName);
        }

        /// <summary>
        /// Clears the property.
        /// </summary>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        void IIsmPropertyHolder.ClearProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).ClearProperty(propertyName);
        }

        /// <summary>
        /// Get information about a property.
        /// </summary>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// Will return null is property not supported by the object.
        /// </remarks>
        IIsmPropertyInfo IIsmPropertyHolder.GetPropertyInfo(string propertyName)
        {
            // Unlike the property getters, the model is called once and the result is kept in a
            // local before the null test.
            Bentley.Structural.Ism.Api_5_0.IIsmPropertyInfo indirectReturnValue = ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).GetPropertyInfo(propertyName);
            // An unsupported property yields null here instead of a wrapper around null.
            if (indirectReturnValue  == null )
            {
                return null;
            }
            // Only a non-null info object is wrapped.
            return new CIIsmPropertyInfo( indirectReturnValue);
        }

        /// <summary>
        /// Gets a list containing the names of the supported properties.
        /// </summary>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        IList_string_ IIsmPropertyHolder.SupportedProperties()
        {
            // Always wrapped, with no null test, so the result is never null from this adapter.
            return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).SupportedProperties());
        }

        /// <summary>
        /// Gets a list containing the names of the defined properties.
        /// </summary>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        IList_string_ IIsmPropertyHolder.DefinedProperties()
        {
            // Wrapped the same way as SupportedProperties.
            return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).DefinedProperties());
        }

        /// <summary>
        /// Get the value for the custom user-settable display definiton properties using a string.
        /// </summary>
        /// <returns>string</returns>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        string IIsmPropertyHolder.GetUserValueString(string propertyName)
        {
            // The string is returned in the model's own user format, unchanged.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).GetUserValueString(propertyName);
        }

        /// <summary>
        /// Set the value for the custom user-settable display defintion properties using a string.
        /// </summary>
        /// <remarks>
        /// A display definition property can be set to the same kinds of
        /// strings that Ism does, i.e., number plus unit (eg, .25in or 25mm),
        /// or a valid saved color name, or ByLayer, and so forth.
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        void IIsmPropertyHolder.SetUserValueString(string propertyName, string userValue)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).SetUserValueString(propertyName, userValue);
        }

        /// <summary>
        /// Get the value for a custom property.
        /// </summary>
        /// <returns>Returns the property's value as a string, or an empty string if not defined.</returns>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        string IIsmPropertyHolder.GetCustomProperty(string propertyName)
        {
            // Returned unchanged; an undefined property gives the model's empty string.
            return ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).GetCustomProperty(propertyName);
        }

        /// <summary>
        /// Set the value for a custom properties of type string only.
        /// </summary>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        void IIsmPropertyHolder.SetCustomProperty(string propertyName, string value)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).SetCustomProperty(propertyName, value);
        }

        /// <summary>
        /// Clears the custom property.
        /// </summary>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        void IIsmPropertyHolder.ClearCustomProperty(string propertyName)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).ClearCustomProperty(propertyName);
        }

        /// <summary>
        /// Clear all custom properties.
        /// </summary>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        void IIsmPropertyHolder.ClearAllCustomProperties()
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).ClearAllCustomProperties();
        }

        /// <summary>
        /// Gets a list containing the names of the defined custom-properties.
        /// </summary>
        /// <remarks>
        /// This is preferred over the similar method on <see cref="IIsmObject"/> as it avoids
        /// including the CAD representations as part of project interop (otherwise required for COM interop).
        /// </remarks>
        IList_string_ IIsmPropertyHolder.DefinedCustomProperties()
        {
            // Always wrapped, with no null test, like the other name lists.
            return new CIList_string_(((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).DefinedCustomProperties());
        }

        /// <summary>
        /// Clear all custom properties except the ones essential for maintaining object integrity.
        /// </summary>
        /// <remarks>
        /// This method should not be used to delete custom properties. Use the method
        /// <see cref="IIsmPropertyHolder.ClearCustomProperty"/>
        /// instead. This method is useful when serializing objects to change files, because deleting
        /// all H, HW and "temporary" custom properties will minimize the file size, and prevent the file from
        /// accumulating junk.
        /// </remarks>
        void IIsmPropertyHolder.ClearCustomPropertiesExcept(IList_string_ propertiesToKeep)
        {
            ((Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder)mIIsmLappedTopRectangleTieRebar).ClearCustomPropertiesExcept(propertiesToKeep.GetInterface());
        }

        #endregion
        #region .Net-Interop specific

        /// <summary>
        /// Return the original Ism.Com interface for internal use.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPerpendicularRebar IIsmPerpendicularRebar.GetInterface()
        {
            // The explicit GetInterface overloads let code holding any one interface unwrap to the
            // same model object; all of them return this single field.
            return mIIsmLappedTopRectangleTieRebar;
        }

        /// <summary>
        /// Return the original Ism.Com interface for internal use.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmRebar IIsmRebar.GetInterface()
        {
            // Same stored reference as the other GetInterface overloads.
            return mIIsmLappedTopRectangleTieRebar;
        }

        /// <summary>
        /// Return the original Ism.Com interface for internal use.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSubObject IIsmSubObject.GetInterface()
        {
            // This adapter does not declare IIsmSubObject itself, yet it still implements the
            // overload, so that interface must reach it through one it does declare. It returns
            // the same stored reference.
            return mIIsmLappedTopRectangleTieRebar;
        }

        /// <summary>
        /// Return the original Ism.Com interface for internal use.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmObject IIsmObject.GetInterface()
        {
            // Same stored reference; the wrapper methods above use this overload when unwrapping
            // objects passed in.
            return mIIsmLappedTopRectangleTieRebar;
        }

        /// <summary>
        /// Return the original Ism.Com interface for internal use.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmPropertyHolder IIsmPropertyHolder.GetInterface()
        {
            // Same stored reference, typed as the property holder.
            return mIIsmLappedTopRectangleTieRebar;
        }

        /// <summary>
        /// Return the wrapped original object for internal use.
        /// </summary>
        [ComVisible(false)]
        public object GetOriginalObject()
        {
            // Returns the wrapped model object as a plain object, for callers that do not know its
            // interface type.
            return mIIsmLappedTopRectangleTieRebar;
        }
#endregion
    }
}
