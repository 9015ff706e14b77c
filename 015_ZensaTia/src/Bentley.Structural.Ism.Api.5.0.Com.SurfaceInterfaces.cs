using System;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using Bentley.Structural.Ism.Api_5_0;
using WellaNor;

namespace ZensaTia
{
    /// <summary>
    /// Interface that defines an IsmSurfaceMember.
    ///   An IsmSurfaceMember is a member whose shape is a surface.  It is used to represent two- or half-dimensional members such as rectangular concrete walls and MTS floor panels.  It is also used as the base class for IsmSteelDeck. 
    ///   An IsmSurfaceMember can be divided into several surface member regions.  An IsmSurfaceMember has a surface member region by default which covers the whole surface member.  It also has a property to describe which smaller surfaces debut and cease (see Surface Block Modifiers). In addition, it may have openings and modifiers.
    /// </summary>
    [Guid("63C9F1C6-789B-4D45-80A5-C2213120C34B")]
    public interface IIsmSurfaceMember : IIsmSpanningMember, IIsmMember, IIsmObject, IIsmSurfaceMemberRegion, IIsmPropertyHolder
    {
        /// <summary>
        /// Whether the surface member debuts or ceases some smaller surfaces. (see Surface Block Modifiers). 
        /// </summary>
        /// The returned value.
        INullableIsmSurfaceMemberUse Use { get;  }
        /// <summary>
        /// The kind of system that an area surface rebar defines the behavior for. 
        /// </summary>
        /// The returned value.
        INullableIsmSurfaceMemberSystemKind SystemKind { get;  }
        /// <summary>
        /// The modifiers in this surface member (see Surface Block Modifiers). 
        /// </summary>
        /// The returned value.
        IList_IIsmSurfaceMemberModifier_ Modifiers { get;  }
        /// <summary>
        /// The openings in this surface member. 
        /// </summary>
        /// The returned value.
        IList_IIsmSurfaceMemberOpening_ Openings { get;  }
        /// <summary>
        /// A list of all regions in this surface member, including modifiers. 
        /// </summary>
        /// The returned value.
        IList_IIsmSurfaceMemberRegion_ AllRegions { get;  }
        /// <summary>
        /// Whether this surface member has a uniform material. 
        /// </summary>
        /// The returned value.
        bool HasUniformMaterial { get;  }
        /// <summary>
        /// The total area. 
        /// </summary>
        /// The returned value.
        INullableDouble AutoArea { get;  }
        /// <summary>
        /// The total volume. 
        /// </summary>
        /// The returned value.
        INullableDouble AutoVolume { get;  }
        /// <summary>
        /// The total weight. 
        /// </summary>
        /// The returned value.
        INullableDouble AutoWeight { get;  }

        /// <summary>
        /// Hidden from COM because its return type is the generic-free .NET interface this wrapper
        /// stands over, which COM clients are not meant to receive. .NET callers use it to reach
        /// the underlying surface member directly.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMember GetInterface();

        /// <summary>
        /// Returns true if the surface member is planar. 
        /// </summary>
        /// The returned value.
        bool IsBaseSurfacePlanar();

        /// <summary>
        /// OBSOLETE 
        ///  -------------------- 
        /// 
        /// Add a Modifier to this object.
        /// </summary>
        /// <param name="id">The id.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.ArgumentNullException
        IIsmSurfaceMemberModifier AddModifier(string id);
        /// <summary>
        /// Add an opening to this object. 
        /// </summary>
        /// <param name="id">The id.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.ArgumentNullException
        IIsmSurfaceMemberOpening AddOpening(string id);
        /// <summary>
        /// Set the Material property and modify the Thickness property if necessary so that this IsmSurfaceMember has a uniform material. 
        /// </summary>
        /// <param name="material">The material.<param>
        void SetUniformMaterial(IIsmSurfaceMemberMaterial material);
        /// <summary>
        /// Modify the shape and Use properties as necessary so that the Use property is based on the boundary. 
        /// </summary>
        /// The returned value.
        bool SetUseBasedOnBoundary();

        /// <summary>
        /// Returns whether the NodeTable contains a corner Node. 
        ///   The test ignores straight-angle and convex vertices on the surface member’s boundary. 
        /// </summary>
        /// <param name="node">The node.<param>
        /// <param name="tolerance">The tolerance.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.ArgumentNullException
        INullableBool IsCornerNode(IIsmNode node, double tolerance);
        /// <summary>
        /// Returns whether the NodeTable contains a nonculminating edge node. 
        ///   A culminating edge node is a node on the boundary of the surface member and is not a corner node. A nonculminating egde node is one through which the boundary of the surface member passes. 
        /// </summary>
        /// <param name="node">The node.<param>
        /// <param name="cornerTolerance">The cornerTolerance.<param>
        /// <param name="edgeTolerance">The edgeTolerance.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.ArgumentNullException
        INullableBool IsEdgeNode(IIsmNode node, double cornerTolerance, double edgeTolerance);
        /// <summary>
        /// Returns whether the NodeTable contains a interior Node. 
        /// </summary>
        /// <param name="node">The node.<param>
        /// <param name="cornerTolerance">The cornerTolerance.<param>
        /// <param name="edgeTolerance">The edgeTolerance.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.ArgumentNullException
        INullableBool IsInteriorNode(IIsmNode node, double cornerTolerance, double edgeTolerance);
        /// <summary>
        /// Returns all the corner nodes. 
        /// </summary>
        /// <param name="tolerance">The tolerance.<param>
        /// The returned value.
        IList_IIsmNode_ CornerNodes(double tolerance);
        /// <summary>
        /// Move nodes and change the information along; Or raises different exceptions if return false. 
        /// </summary>
        /// <remarks>
        /// Operation on external links will be ignored.<br/>
        /// Structure nodes on CornerNode will be moved to the position also.<br/>
        /// Child nodes lie within the bounds of the surface will be moved on the surface, including all the modifiers and openings. The nodes to be moved may be limited by Shape and Modifier/OpeningsInterior property of the surface member and the modifiers, so that the modified nodes will not be away from the surface by ~0.1% of model size.<br/>
        /// Child nodes beyond the bounds of the surface will be moved straightly to same positions since they are probably outside and on the opposite surface plane of the member.<br/>
        /// But, free child nodes attached to a third object will not be moved at all if there is any error.<br/>
        /// Offset, Thickness, MajorAxisOrientation will be changed accordingly.
        /// </remarks>
        /// The returned value.
        bool AlignNodes();
        /// <summary>
        /// Calculate the total area of this surface, ignoring materialRegions in different materials. 
        /// </summary>
        /// The returned value.
        INullableDouble CalculateArea();
        /// <summary>
        /// Calculate the total volume of this surface. 
        /// </summary>
        /// The returned value.
        INullableDouble CalculateVolume();
        /// <summary>
        /// Calculate the total weight of this surface. 
        /// </summary>
        /// The returned value.
        INullableDouble CalculateWeight();
        /// <summary>
        /// OBSOLETE 
        ///  -------------------- 
        /// 
        /// Copy the ShadowSystemKind property from another object to this one if they are compatible. 
        /// </summary>
        /// The returned value.
        bool CopyCompatibleShadowSystemKind();

        /// <summary>
        /// Set PlacementSurface property and adjust AlignedThickness, Offset, node positions (so that Thickness won't change) for all parts; Or raise exceptions if return false. 
        /// </summary>
        /// <param name="placementSurface">The placementSurface.<param>
        /// The returned value.
        bool SetPlacementSurfaceAndAdjustAll(IsmPlacementSurface placementSurface);

        /// <summary>
        /// Set PlacementSurface property and adjust AlignedThickness, Offset, node positions (so that Thickness won't change) for all parts based on ShadowPlacementSurface; Or raise exceptions if return false. 
        /// </summary>
        /// The returned value.
        bool CopyShadowPlacementSurfaceAndAdjustAll();

        /// <summary>
        /// Reverse boundary kind for all parts if PrincipalAxisOrientation (MajorAxisOrientation) is not changed. 
        /// </summary>
        /// The returned value.
        bool CopyShadowBoundaryOrientationAndAdjustAll();

        /// <summary>
        /// Copy ID of surface member and all parts from [???]Shadow. The linkIdTolerance parameter is used to determine the tolerance when searching for links and is more than just BoundaryTolerance. 
        /// </summary>
        /// <param name="tolerance">The tolerance.<param>
        /// The returned value.
        bool CopyShadowId(double tolerance);
        /// <summary>
        /// Reverse the orientation of the surface member and all parts. 
        /// </summary>
        void ReverseOrientation();
        /// <summary>
        /// Reposition nodes and modifiers to the standard form without changing the model shape. 
        /// </summary>
        void PutInStandardForm();
    }
    /// <summary>
    /// Interface that defines a SurfaceMemberMaterial.
    ///   A SurfaceMemberMaterial defines characteristics that are common to the base Model Solver eMaterial catalog of a SurfaceMember. 
    /// </summary>
    [Guid("51F2023C-B0A6-45E2-8D50-2F998B3832BA")]
    public interface IIsmSurfaceMemberMaterial : IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The SurfaceMembers that use this SurfaceMemberMaterial to define one of the regions that their shapes cover. 
        /// </summary>
        /// The returned value.
        IList_IIsmSurfaceMember_ UsedBySurfaceMembers { get;  }
        /// <summary>
        /// The SurfaceMemberModifiers that use this SurfaceMemberMaterial to define one of the regions that their shapes cover. 
        /// </summary>
        /// The returned value.
        IList_IIsmSurfaceMemberModifier_ UsedBySurfaceMemberModifiers { get;  }
        /// <summary>
        /// Whether the Thickness referenced by the original DesignBase "eMaterial-design properties" includes the thickness of any applied finish. 
        /// </summary>
        /// The returned value.
        bool IncludesThickness { get;  }

        /// <summary>
        /// Kept out of the COM type library. Only managed code can unwrap the material to its
        /// underlying interface.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberMaterial GetInterface();
    }
    /// <summary>
    /// Interface that defines a SurfaceMemberModifier.
    ///   A SurfaceMemberModifier has an arbitrary shape and use depending on miscellaneous corner conditions. It also changes behavioral properties like thickness, direction vector, material and its own behavioral properties, miscellaneous corner conditions in the area within their shape on a Surface Block Beam System. 
    ///   If more than one modifier overlaps, the SurfaceMemberModifier with the highest ModificationPriority determines the properties.  If two modifiers share the same nodes, so that it is not possible to determine which has the higher ModificationPriority based on that, then the one that was created second has the higher ModificationPriority.
    /// </summary>
    [Guid("EE86162F-492F-48E2-913C-7EE086F20AA1")]
    public interface IIsmSurfaceMemberModifier : IIsmSubObject, IIsmObject, IIsmSurfaceMemberRegion, IIsmPropertyHolder
    {
        /// <summary>
        /// Whether the surface member debuts or ceases some smaller surfaces. (see Surface Block Modifiers) 
        /// </summary>
        /// The returned value.
        INullableIsmSurfaceMemberModifierUse Use { get;  }
        /// <summary>
        /// The SurfaceMember that this object is contained by. 
        /// </summary>
        /// The returned value.
        IIsmSurfaceMember SurfaceMember { get;  }
        /// <summary>
        /// The relative priority of the SurfaceMemberModifier when its shape overlaps the shape of other SurfaceMemberModifiers. Each SurfaceMemberModifier in a SurfaceMember should have its own unique modification priority value.  If two ModificationPriority properties minor the same value when it is time to refer to it, then Model Solver gives precedence to the SurfaceMemberModifier that was created last. 
        /// </summary>
        /// The returned value.
        INullableInt ModificationPriority { get;  }

        /// <summary>
        /// Hidden from COM. Managed callers can get the underlying modifier, for example to compare
        /// ModificationPriority values without going through the wrapper.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberModifier GetInterface();

        /// <summary>
        /// Copy ID of modifier from [???]Shadow. The linkIdTolerance parameter is used to determine the tolerance when searching for links and is more than just BoundaryTolerance. 
        /// </summary>
        /// <param name="tolerance">The tolerance.<param>
        /// The returned value.
        bool CopyShadowId(double tolerance);
        /// <summary>
        /// Find the member modifier (including the parent member itself) with the same ModificationPriority, and copy ID of modifier from it. 
        /// </summary>
        /// The returned value.
        bool CopyShadowIdByModificationPriority();

        /// <summary>
        /// Change PlacementSurface property and the Offset property simultaneously so that Thickness will not change; Or raise exceptions if return false. 
        /// </summary>
        /// <param name="placementSurface">The placementSurface.<param>
        /// The returned value.
        bool SetPlacementSurfaceAndAdjustOffset(IsmPlacementSurface placementSurface);
        /// <summary>
        /// Change PlacementSurface property by ShadowPlacementSurface value and the Offset property simultaneously so that Thickness will not change; Or raise exceptions if return false. 
        /// </summary>
        /// The returned value.
        bool CopyShadowPlacementSurfaceAndAdjustOffset();
        /// <summary>
        /// Move to the first nodetable item's nearest point on surface if none of the nodes are outside of the surface. Raises exceptions on failure. 
        /// </summary>
        void ForceBoundaryToBeInSurfaceMemberSurface();
    }
    /// <summary>
    /// Interface that defines a SurfaceMemberOpening.
    ///   A SurfaceMemberOpening specifies the location of an opening cut into a SurfaceMember. It allows nodal constraints to exist on the perimeter of an opening. A surface member modeled as a floor panel is likely to have service holes. A surface member modeled as a steel deck will have openings in it for the ribs. 
    /// </summary>
    [Guid("D6BD5B2C-4D3B-474C-858E-567D9A46EC99")]
    public interface IIsmSurfaceMemberOpening : IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The surfaceMember that this object is contained by. 
        /// </summary>
        /// The returned value.
        IIsmSurfaceMember SurfaceMember { get;  }
        /// <summary>
        /// The location of this object. The shape of this object is of constant parameter to the shape of the SurfaceMember that contains it. 
        ///   The SurfaceMemberOpening location shape is of constant parameter to the SurfaceMemberOpening location shape.  This is required by most of the model processors to refer to the boundary of the
        /// opening. 
        /// </summary>
        /// The returned value.
        IIsmTrimmedSurface3D Location { get; set; }

        /// <summary>
        /// Hidden from COM. It gives managed code the underlying opening object that this COM
        /// interface wraps.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberOpening GetInterface();

        /// <summary>
        /// Copy ID of opening from [???]Shadow. The linkIdTolerance parameter is used to determine the tolerance when searching for links and is more than just BoundaryTolerance. 
        /// </summary>
        /// <param name="tolerance">The tolerance.<param>
        /// The returned value.
        bool CopyShadowId(double tolerance);
        /// <summary>
        /// Copy the LocationBoundaryPointOrder from a Shadow of this object. 
        /// </summary>
        /// The returned value.
        bool CopyShadowBoundaryPointOrder();
        /// <summary>
        /// Get the Location object as a IIsmCurve3D in the coordinate system of the SurfaceMember object. 
        /// </summary>
        /// The returned value.
        IIsmCurve3D GetPlanarBoundary();
        /// <summary>
        /// Set the tt->Location object with the first one of a IIsmBoundedSurface3D object created from a planar curve, located in the SurfaceMember surface. Exceptions will be raised if set failed. 
        /// </summary>
        /// <param name="planarBoundary">The planarBoundary.<param>
        void SetPlanarBoundary(IIsmCurve3D planarBoundary);
        /// <summary>
        /// First move the curve to the base surface of its parent by IIsmCurve3DCalculations.OnPlane(cur), and then move to the first nodetable item's nearest point on surface if none of the nodes are outside of the surface. Raises exceptions on failure. 
        /// </summary>
        void ForceBoundaryToBeInSurfaceMemberSurface();
    }
    /// <summary>
    /// Interface that defines a SurfaceMemberRegion.
    /// </summary>
    [Guid("EC6AA8FE-3D64-4941-BFB6-C261570CB144")]
    public interface IIsmSurfaceMemberRegion : IIsmPropertyHolder
    {
        /// <summary>
        /// The location of this object. The shape of this object is of constant parameter to the shape of the SurfaceMember that contains it. 
        /// </summary>
        /// The returned value.
        IIsmTrimmedSurface3D Location { get; set; }
        /// <summary>
        /// The standard placement options to define where the surface is placed in relation to the nodes. 
        /// </summary>
        /// The returned value.
        INullableIsmPlacementSurface PlacementSurface { get;  }
        /// <summary>
        /// The behavior of the region. 
        /// </summary>
        /// The returned value.
        INullableIsmSurfaceMemberBendingBehavior BendingBehavior { get;  }
        /// <summary>
        /// The Thickness of the SurfaceMemberRegion. 
        /// </summary>
        /// The returned value.
        INullableDouble Thickness { get;  }
        /// <summary>
        /// The Offset of the SurfaceMemberRegion. 
        /// </summary>
        /// The returned value.
        INullableDouble Offset { get;  }
        /// <summary>
        /// The direction of the "L" axis for the model. 
        /// </summary>
        /// The returned value.
        IIsmPoint3D RAxisOrientation { get; set; }
        /// <summary>
        /// A SurfaceMemberMaterial that defines the physical material of the SurfaceMemberRegion. 
        /// </summary>
        /// The returned value.
        IIsmSurfaceMemberMaterial Material { get; set; }
        /// <summary>
        /// Whether the Shape of the SurfaceMemberRegion is planar. 
        /// </summary>
        /// The returned value.
        bool IsPlanar { get;  }
        /// <summary>
        /// Whether this surface member has any solid material. 
        /// </summary>
        /// The returned value.
        bool HasSolidMaterial { get;  }

        /// <summary>
        /// Hidden from COM. IIsmSurfaceMember inherits this interface too, so a surface member
        /// declares two GetInterface methods with different return types. A C# caller holding the
        /// combined interface must cast to pick one.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceMemberRegion GetInterface();

        /// <summary>
        /// Get the boundary object as a IIsmCurve3D in the coordinate system of the IIsmSurface3D object of the Shape of the object. 
        /// </summary>
        /// The returned value.
        IIsmCurve3D GetPlanarBoundary();
        /// <summary>
        /// Set the first object of the IIsmBoundedSurface3D object created from a planar curve with the parameter as the first object of the IIsmSurface3D object of the Shape of the object. 
        ///   Throw a WorkingSet exception if anything wrong in model.
        /// </summary>
        /// <param name="planarBoundary">The planarBoundary.<param>
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        void SetPlanarBoundary(IIsmCurve3D planarBoundary);
        /// <summary>
        /// Copy the LocationBoundaryPointOrder and any node positions from [???]Shadow. Throw exceptions in model if anything is nonconvertible. 
        /// </summary>
        /// The returned value.
        bool CopyShadowBoundaryPointOrderAndAdjustAll();
        /// <summary>
        /// Copy the BendingBehavior from a Shadow of this object. 
        /// </summary>
        /// The returned value.
        bool CopyCompatibleShadowBendingBehavior();
    }
    /// <summary>
    /// Interface that defines an IsmSurfaceRebar.
    ///   An IsmSurfaceRebar is an IsmRebars that can be placed into regions of an IsmSurfaceMember, such as an IsmConcreteWall.  IsmSurfaceRebar objects are identified by having an TransformParallelBarSpacing property.
    ///          
    ///             
    ///             Only one of IsmAreaSurfaceRebar, IsmCircleParallelRebar, IsmConcentratedSurfaceRebar or IsmParallelSurfaceRebar can be specified in the Model Solver XML file. Any of IsmLinearTieRebar, IsmCircleTieRebar or IsmTransversalRebar can be specified. 
    /// </summary>
    [Guid("F8ED9FDC-50C8-4F62-B5B3-2FA1E7490F17")]
    public interface IIsmSurfaceRebar : IIsmRebar, IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The direction that the rebar will be placed in. 
        /// </summary>
        /// The returned value.
        IIsmPoint3D BarDirection { get; set; }
        /// <summary>
        /// The interval in millimeters between rebars placed at an angle to the left or right of the line made by the StartNode and EndNode property values.  Establishes the number of rebars that will be placed and the spacing between them. 
        /// </summary>
        /// The returned value.
        INullableDouble BarSpacing { get;  }
        /// <summary>
        /// The direction to rotate the line made by the first two nodes to determine the direction of HookDirection1. The angle is measured in degrees such that 90 indicates upward from left to right, 180 indicates upward from right to left and 270 indicates downward from left to right. Only valid when HookDirection is specified since this measuremen is relative. 
        /// </summary>
        /// The returned value.
        INullableDouble StartHookDirection { get;  }
        /// <summary>
        /// The HookDirection relative to the Fabrication Global coordinate system. 
        /// </summary>
        /// The returned value.
        IIsmRebarHookAxes HookLocalAxes { get;  }
        /// <summary>
        /// The HookDirection relative to the Cartesian Global coordinate system. 
        /// </summary>
        /// The returned value.
        IIsmRebarHookAxes HookGlobalAxes { get;  }
        /// <summary>
        /// The direction to rotate the line made by the first two nodes to determine the direction of HookDirection2. The angle is measured in degrees such that 90 indicates upward from left to right, 180 indicates upward from right to left and 270 indicates downward from left to right. Only valid when HookDirection is specified since this measuremen is relative. 
        /// </summary>
        /// The returned value.
        INullableDouble EndHookDirection { get;  }

        /// <summary>
        /// Hidden from COM. It returns the underlying surface rebar for managed callers.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmSurfaceRebar GetInterface();

        /// <summary>
        /// Place nodes in a standard manner without changing the model shape. 
        ///    For the rebar with explicit nodes, re-order the nodes such that the first one is the lower left and the last one is the upper right. If there is any HookDirection-related property, it will be first corrected by the ClearHookDirectionPropertyCorrection method.
        ///   For the area rebar or circle parallel/tie rebar, ReverseRebarOrientation will be called to make the first node to be the lower left node:
       /// \htmlonly <img src="Im-PutInStandardFormSurfaceA.gif" /> \endhtmlonly
        ///    For the surface rebar with a HookDirection: If the node positions do not suggest the  direction of the hook to define the LayoutDirection property, set the node positions so that the original BarDirection property for the layout direction indicated by the hook direction is preserved.
       /// \htmlonly <img src="Im-PutInStandardFormSurfaceC.gif" /> \endhtmlonly
        ///
        ///    For the other surface rebars: Sort the nodes to make all the horizontal positions from the left to the right; then if vertical positions are different, sort the vertical positions from the bottom to the top. Set the node postions on the left to the position with the smallest vertical position, and set the node postions on the right to the position with the greatest vertical positions. If the nodes are identical, set the LayoutDirection property to the vertical direction.
       /// \htmlonly <img src="Im-PutInStandardFormSurfaceB1.gif" /> \endhtmlonly
       /// \htmlonly <img src="Im-PutInStandardFormSurfaceB2.gif" /> \endhtmlonly
        ///
        ///    In all cases this operation affects the BarDirection property. Exchanging the first and last Nodes only affects the BarDirection property when the  first and last nodes have the same Top value.
       /// \htmlonly <img src="Im-PutInStandardFormSurfaceB0.gif" /> \endhtmlonly
       /// \htmlonly <img src="Im-PutInStandardFormSurfaceB3.gif" /> \endhtmlonly
        /// </summary>
        void PutInStandardForm();
        /// <summary>
        /// Principally reverse the BarDirection property without changing the appearance of the model. 
        ///    For area rebar or circle (parallel/tie) rebar, the notion of BarDirection may change.
       /// \htmlonly <img src="Im-FlipBarDirectionSurface1.gif" /> \endhtmlonly
        ///
        ///    For surface rebar with an HookDirection, the concrete cover at the ends only changes when the ClearHookDirectionPropertyCorrection property adjusts other properties.
       /// \htmlonly <img src="Im-FlipBarDirectionSurface2.gif" /> \endhtmlonly
        ///
        ///    For the other surface rebar with explicit points, the node positions will be corrected by reordering. This affects the left and right Top postions where the horizontal positions are the same:
        ///    - The top postion of right node should be changed to the top end of the original bottom line
        ///    - The top postion of left node should be changed to the bottom end of the original top line
        ///   Or all four node's postions to be changed if no hook direction property.
       /// \htmlonly <img src="Im-FlipBarDirectionSurface3.gif" /> \endhtmlonly
        /// </summary>
        void FlipBarDirection();
    }
    /// <summary>
    /// IIsmTableSection represents a TableSection that is loaded from a catalog based on properties such as Catalogs, DesignBase, CatalogId, CatalogMaterialName.
    ///   An IsmTableSection object is a section loaded from a section table catalog, using properties like Catalogs, DesignBase, CatalogId, CatalogMaterialName, to get it in the form, and modifies section property assumption of uniform material, or composite material.
    /// </summary>
    [Guid("43C5E957-71EC-485D-8411-6010228C1C03")]
    public interface IIsmTableSection : IIsmFixedParametricSection, IIsmConstantSection, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// Whether this proxy table section will be migrated to a real section. 
        /// </summary>
        /// The returned value.
        bool IsProxySection { get;  }
        /// <summary>
        /// The organization that defines the standard for this section. 
        /// </summary>
        /// The returned value.
        string StandardsOrganization { get;  }
        /// <summary>
        /// The revision of the standard that the manufacturer used to manufacture this section. 
        /// </summary>
        /// The returned value.
        string Revision { get;  }
        /// <summary>
        /// The manufacturer of this section. 
        /// </summary>
        /// The returned value.
        string Manufacturer { get;  }
        /// <summary>
        /// The shape name in the catalog. 
        /// </summary>
        /// The returned value.
        string SectionName { get;  }

        /// <summary>
        /// Hidden from COM. It returns the underlying table section for managed callers.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmTableSection GetInterface();
    }
    /// <summary>
    /// Interface that defines an IsmTableSteelDeck.
    ///   IsmTableSteelDeck indicates that Model Solver is to select the profile from the specified table based on the IsmParametricSteelDeck properties.
    /// </summary>
    [Guid("C72663B6-C991-494E-AC07-7DD7D42E34AF")]
    public interface IIsmTableSteelDeck : IIsmParametricSteelDeck, IIsmSteelDeck, IIsmSurfaceMemberMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// True if the profile specified by the ProfileName property does not yet exist in the catalog. 
        /// </summary>
        /// The returned value.
        bool IsProxyDeck { get;  }
        /// <summary>
        /// The body defining the catalog. 
        /// </summary>
        /// The returned value.
        string Organization { get;  }
        /// <summary>
        /// The revision of the standard that the manufacturer used to manufacture the joist. 
        /// </summary>
        /// The returned value.
        string Revision { get;  }
        /// <summary>
        /// The row that defines the profile in the table specified by Organization, Revision and Steel Joist Kind. 
        /// </summary>
        /// The returned value.
        string ProfileName { get;  }

        /// <summary>
        /// Hidden from COM. Because this interface inherits several material and deck interfaces
        /// that each declare GetInterface, a managed caller must cast to the interface whose
        /// overload it wants.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmTableSteelDeck GetInterface();
    }
    /// <summary>
    /// Interface that defines an IsmTableSteelJoist.
    ///   IsmTableSteelJoist indicates that Model Solver is to select the profile from the specified table based on the IsmParametricSteelJoist properties. 
    /// </summary>
    [Guid("E1BC5FEE-D4E5-4FAC-ACE3-452DF197E6AA")]
    public interface IIsmTableSteelJoist : IIsmParametricSteelJoist, IIsmSteelJoist, IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// True if the profile specified by the JoistName property does not yet exist in the catalog. 
        /// </summary>
        /// The returned value.
        bool IsProxyJoist { get;  }
        /// <summary>
        /// The body defining the catalog. 
        /// </summary>
        /// The returned value.
        string Organization { get;  }
        /// <summary>
        /// The revision of the standard that the manufacturer used to manufacture the joist. 
        /// </summary>
        /// The returned value.
        string Revision { get;  }
        /// <summary>
        /// The row that defines the profile in the table specified by Organization, Revision and Steel Joist Kind. 
        /// </summary>
        /// The returned value.
        string JoistName { get;  }
        /// <summary>
        /// The mass of the Joist per length. 
        /// </summary>
        /// The returned value.
        INullableDouble MassPerLength { get;  }

        /// <summary>
        /// Hidden from COM. It returns the underlying table joist. Like the deck, this interface
        /// inherits several GetInterface declarations, so a managed caller needs a cast to choose
        /// one.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmTableSteelJoist GetInterface();
    }
    /// <summary>
    /// Interface that defines a node in a tree of test results.
    /// </summary>
    [Guid("BB4CD3E6-C38D-4648-B089-DD38C1A5854D")]
    public interface IIsmTestResult
    {
        /// <summary>
        /// The Name. 
        /// </summary>
        /// The returned value.
        string Name { get;  }
        /// <summary>
        /// The Path. 
        /// </summary>
        /// The returned value.
        string Path { get;  }
        /// <summary>
        /// The Comparison. 
        /// </summary>
        /// The returned value.
        string Comparison { get;  }
        /// <summary>
        /// Returns the number of passed tests. 
        /// </summary>
        /// The returned value.
        int PassedTestCount { get;  }
        /// <summary>
        /// Returns the number of failed tests. 
        /// </summary>
        /// The returned value.
        int FailedTestCount { get;  }
        /// <summary>
        /// The Parent. 
        /// </summary>
        /// The returned value.
        IIsmTestResult Parent { get;  }
        /// <summary>
        /// The Children. 
        /// </summary>
        /// The returned value.
        IList_IIsmTestResult_ Children { get;  }
        /// <summary>
        /// Returns true if the tests passed. 
        /// </summary>
        /// The returned value.
        bool Passed { get;  }
        /// <summary>
        /// Returns true if the tests failed. 
        /// </summary>
        /// The returned value.
        bool Failed { get;  }
        /// <summary>
        /// The Expected. 
        /// </summary>
        /// The returned value.
        string Expected { get;  }
        /// <summary>
        /// The Actual. 
        /// </summary>
        /// The returned value.
        string Actual { get;  }
        /// <summary>
        /// The Tolerance. 
        /// </summary>
        /// The returned value.
        string Tolerance { get;  }
        /// <summary>
        /// Returns true if there are child objects. 
        /// </summary>
        /// The returned value.
        bool IsBranch { get;  }
        /// <summary>
        /// Returns true if there are no child objects. 
        /// </summary>
        /// The returned value.
        bool IsLeaf { get;  }
        /// <summary>
        /// The summary text for the test results 
        /// </summary>
        /// The returned value.
        string SummaryText { get;  }

        /// <summary>
        /// Hidden from COM. It returns the underlying test-result node, so managed code can walk
        /// the tree without going through COM wrappers.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmTestResult GetInterface();

        /// <summary>
        /// Remove this test result from the chain of parents. 
        /// </summary>
        void Remove();
        /// <summary>
        /// Remove the passed tests from the tree. 
        /// </summary>
        void RemovePassedTests();
        /// <summary>
        /// Remove the tests using a wildcard expression (* and ?) for the path, show only those that fail. 
        /// </summary>
        /// <param name="pathExpression">The pathExpression.<param>
        void RemoveTestsViaWildCard(string pathExpression);
        /// <summary>
        /// Remove the tests using a wildcard expression (* and ?) for the path, comparison, expected and actual. 
        /// </summary>
        /// <param name="pathExpression">The pathExpression.<param>
        /// <param name="comparisonExpression">The comparisonExpression.<param>
        /// <param name="expectedExpression">The expectedExpression.<param>
        /// <param name="actualExpression">The actualExpression.<param>
        void RemoveTestsViaWildCard(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression);
        /// <summary>
        /// Remove the tests using a regular expression for the path, show only those that fail. 
        /// </summary>
        /// <param name="pathExpression">The pathExpression.<param>
        void RemoveTestsViaRegex(string pathExpression);
        /// <summary>
        /// Remove the tests using a regular expression for the path, comparison, expected and actual. 
        /// </summary>
        /// <param name="pathExpression">The pathExpression.<param>
        /// <param name="comparisonExpression">The comparisonExpression.<param>
        /// <param name="expectedExpression">The expectedExpression.<param>
        /// <param name="actualExpression">The actualExpression.<param>
        void RemoveTestsViaRegex(string pathExpression, string comparisonExpression, string expectedExpression, string actualExpression);
        /// <summary>
        /// Generates a Xml file that contains all the test results. 
        /// </summary>
        /// <param name="testName">The test name.<param>
        string GenerateXmlReport(string testName);
    }
    /// <summary>
    /// Interface that defines a timber IsmMaterial. 
    /// </summary>
    [Guid("8F940B9F-C359-4D3F-84D7-00FF89C4D8D8")]
    public interface IIsmTimber : IIsmCurveMemberMaterial, IIsmSurfaceMemberMaterial, IIsmFeatureMaterial, IIsmMaterial, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// Timber adds no members of its own. This is its only declaration, and it exists so
        /// managed code can reach the underlying timber material. It is hidden from COM.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmTimber GetInterface();
    }
    /// <summary>
    /// Interface that defines a IsmTrimmedSurface3D.
    ///   A surface bounded by a boundary IsmCurve3D.
    /// \htmlonly <img src="Im-surface2.gif" /> \endhtmlonly
    /// </summary>
    [Guid("331AC4B8-5282-4EF6-9631-031E9D56E687")]
    public interface IIsmTrimmedSurface3D : IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// The surface that is bounded by Boundaries. 
        /// </summary>
        /// The returned value.
        IIsmSurface3D Surface { get;  }
        /// <summary>
        /// The Boundaries property is used to define the outside edges of a Surface when a Surface is used in a MemberProperty and also the Boundaries property is used to define edges of a Surface opening. 
        /// </summary>
        /// The returned value.
        IIsmCurve3D_Array Boundaries { get;  }

        /// <summary>
        /// Hidden from COM. It returns the underlying trimmed surface for managed geometry code.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmTrimmedSurface3D GetInterface();

        /// <summary>
        /// Express this IsmTrimmedSurface3D in the given local coordinate system. 
        /// </summary>
        /// <param name="coordinateSystem">The coordinateSystem.<param>
        /// The returned value.
        IIsmTrimmedSurface3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Express this IsmTrimmedSurface3D, given in the coordinate system specified, in global coordinates. 
        /// </summary>
        /// <param name="coordinateSystem">The coordinateSystem.<param>
        /// The returned value.
        IIsmTrimmedSurface3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Create an opening from a location bounded by the given boundary with a default projection direction. 
        /// </summary>
        /// <param name="openingBoundary">The openingBoundary.<param>
        /// The returned value.
        IIsmTrimmedSurface3D CreateOpeningLocation(IIsmCurve3D openingBoundary);
        /// <summary>
        /// Create an opening from a location bounded by the given boundary with a projection direction. 
        /// </summary>
        /// <param name="openingBoundary">The openingBoundary.<param>
        /// <param name="projectionDirection">The projectionDirection.<param>
        /// The returned value.
        IIsmTrimmedSurface3D CreateOpeningLocation(IIsmCurve3D openingBoundary, IIsmPoint3D projectionDirection);
    }
    /// <summary>
    /// Interface that defines an UpdateApplicationInfo.
    ///   UpdateApplicationInfo is supplied when an IsmModel object is updated.  It holds information about the update that Build it can use to manage resources.  This object will become part of the original IsmModel once the update has been accomplished. 
    /// </summary>
    [Guid("4C9E6AF0-F0D1-4FD8-B9B3-D2EC56A30A8C")]
    public interface IIsmUpdateApplicationInfo
    {
        /// <summary>
        /// The IsmModel object that was folded into an updated IsmModel object. 
        /// </summary>
        /// The returned value.
        IIsmModel OriginalModel { get;  }
        /// <summary>
        /// The updated IsmModel object. 
        /// </summary>
        /// The returned value.
        IIsmModel UpdatedModel { get;  }
        /// <summary>
        /// A list of the IsmObjects that were added to the OriginalModel, creating the UpdatedModel. 
        /// </summary>
        /// The returned value.
        IList_IIsmObject_ AddedObjects { get;  }
        /// <summary>
        /// A list of the IsmObjects that were removed from the OriginalModel, creating the UpdatedModel. 
        /// </summary>
        /// The returned value.
        IList_IIsmObject_ RemovedObjects { get;  }
        /// <summary>
        /// A list of the IsmObjects that were modified from the OriginalModel, creating the UpdatedModel. 
        /// </summary>
        /// The returned value.
        IList_IIsmObject_ ModifiedObjects { get;  }

        /// <summary>
        /// Hidden from COM. It returns the underlying update information object for managed
        /// callers.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmUpdateApplicationInfo GetInterface();
    }
    /// <summary>
    /// Interface that defines a VaryingSection.
    ///   A VaryingSection is made up of multiple section segments, each of which uses a (possibly different) ParametricSection as its shape.
    ///
    /// This object is associated both with an IsmAnalyticalModel object having an appropriate IsmAnalyticalModel.AphysicalModel based on the shape and an IsmBuildingModel object having an appropriate IsmBuildingModel.PhysicalModel based on the shape.
    /// </summary>
    [Guid("41761942-4394-4CE5-954C-B6D52A7CD09D")]
    public interface IIsmVaryingSection : IIsmSection, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// Returns the VaryingSectionSegments in this VaryingSection. 
        /// </summary>
        /// The returned value.
        IList_IIsmVaryingSectionSegment_ Segments { get;  }
        /// <summary>
        /// Returns the VaryingSectionSegments of this VaryingSection sorted by Index. 
        /// </summary>
        /// The returned value.
        IList_IIsmVaryingSectionSegment_ SegmentsInOrder { get;  }

        /// <summary>
        /// Hidden from COM. It returns the underlying varying section for managed callers.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVaryingSection GetInterface();

        /// <summary>
        /// Add a VaryingSectionSegment to the end of this VaryingSection. 
        /// </summary>
        /// The returned value.
        IIsmVaryingSectionSegment AddSegment();
        /// <summary>
        /// OBSOLETE 
        ///  -------------------- 
        /// 
        /// Copy the Id from another IsmObject into this IsmObject if they are compatible. 
        /// </summary>
        /// The returned value.
        bool CopyShadowId();
    }
    /// <summary>
    /// Interface that defines a VaryingSectionSegment.
    /// </summary>
    [Guid("8A0A673A-1830-4DD5-A706-B7F7D5C000B6")]
    public interface IIsmVaryingSectionSegment : IIsmSubObject, IIsmObject, IIsmPropertyHolder
    {
        /// <summary>
        /// The index of the segment. 
        /// </summary>
        /// The returned value.
        int Index { get;  }
        /// <summary>
        /// The IsmVaryingSection that will result from this model once built. 
        /// </summary>
        /// The returned value.
        IIsmVaryingSection VaryingSection { get;  }
        /// <summary>
        /// The transition defined between the segments. 
        /// </summary>
        /// The returned value.
        INullableIsmTransition Transition { get;  }
        /// <summary>
        /// The constant section that defines the shape of this object at the start of the segment. 
        /// </summary>
        /// The returned value.
        IIsmConstantSection StartSection { get; set; }
        /// <summary>
        /// The constant section that defines the shape of this object at the end of the segment. 
        /// </summary>
        /// The returned value.
        IIsmConstantSection EndSection { get; set; }

        /// <summary>
        /// Hidden from COM. It returns the underlying segment for managed callers.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVaryingSectionSegment GetInterface();
    }
    /// <summary>
    /// Interface that defines a IsmVolume3D.
    /// </summary>
    [Guid("DABD91DF-633B-4F78-B4A3-0536231AE4BF")]
    public interface IIsmVolume3D : IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// Hidden from COM. The derived volume interfaces each redeclare GetInterface with their
        /// own return type, so the one called depends on the static type the caller holds.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVolume3D GetInterface();

        /// <summary>
        /// Create a IsmVolume3D that is the intersection of this object with another IsmSpace3D or IsmSurface3D object. 
        /// </summary>
        /// <param name="other">The other.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   System.ArgumentException
        ///   T:System.ArgumentNullException
        ///   System.NotSupportedException
        IIsmVolume3D Intersection(IIsmSpace3D other);
        /// <summary>
        /// Create a IsmVolume3D that is the difference of this object minus another ISMObject. 
        /// </summary>
        /// <param name="other">The other.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   System.ArgumentException
        ///   T:System.ArgumentNullException
        ///   System.NotSupportedException
        IIsmVolume3D Difference(IIsmSpace3D other);
        /// <summary>
        /// Create a IsmVolume3D that is the union of this object with another object. 
        /// </summary>
        /// <param name="other">The other.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   System.ArgumentException
        ///   T:System.ArgumentNullException
        IIsmVolume3D Union(IIsmVolume3D other);
        /// <summary>
        /// Create a IsmVolume3D that is a "morphed" copy of this object, offset from the original by the magnitude of the distance. 
        /// </summary>
        /// <param name="distance">The distance.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolume3D Offset(IIsmPoint3D distance);
        /// <summary>
        /// Express this IsmVolume3D in the given local coordinate system. 
        /// </summary>
        /// <param name="coordinateSystem">The coordinateSystem.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolume3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Express this IsmVolume3D, given in the coordinate system specified, in global coordinates.
        /// </summary>
        /// <param name="coordinateSystem">The coordinateSystem.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolume3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }
    /// <summary>
    /// Interface that defines a IsmVolumeDifference3D.
    ///   A difference of a IsmVolume3D with any IsmSpace3D (a volume or a surface).
    /// </summary>
    [Guid("1CEAED02-AE42-4C93-921C-CCCDE9E82649")]
    public interface IIsmVolumeDifference3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// The first operand IsmVolume3D of volume difference. 
        /// </summary>
        /// The returned value.
        IIsmVolume3D FirstOperand { get;  }
        /// <summary>
        /// The second operand IsmSpace3D of volume difference. 
        /// </summary>
        /// The returned value.
        IIsmSpace3D SecondOperand { get;  }

        /// <summary>
        /// Hidden from COM. It returns the underlying difference volume. It hides the IIsmVolume3D
        /// declaration of the same name.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVolumeDifference3D GetInterface();

        /// <summary>
        /// Create a IsmVolumeDifference3D that is a "morphed" copy of this object, offset from the original by the magnitude of the distance. 
        /// </summary>
        /// <param name="distance">The distance.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolumeDifference3D Offset(IIsmPoint3D distance);
        /// <summary>
        /// Express this IsmVolumeDifference3D in the given local coordinate system. 
        /// </summary>
        /// <param name="coordinateSystem">The coordinateSystem.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolumeDifference3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Express this IsmVolumeDifference3D, given in the coordinate system specified, in global coordinates. 
        /// </summary>
        /// <param name="coordinateSystem">The coordinateSystem.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolumeDifference3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }
    /// <summary>
    /// Interface that defines a IsmVolumeExtrusion3D.
    ///   IsmVolumeExtrusion3D is an IsmVolume3D derived from a IsmShape2D extending in the direction of the affine "z" direction of the affine ratio to form a volume or as the IsmParametricSection of a IsmSection.
    /// </summary>
    [Guid("D0AA8DF1-A63A-4516-9CD6-CB4508BCF2AC")]
    public interface IIsmVolumeExtrusion3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// The local affine coordinate system of this object. 
        /// </summary>
        /// The returned value.
        IIsmCoordinateSystem3D CoordinateSystem { get;  }
        /// <summary>
        /// The baseShape property to be extruded. 
        /// </summary>
        /// The returned value.
        IIsmShape2D BaseShape { get;  }
        /// <summary>
        /// The IsmVolumeExtrusion3D property defined as thickness for a memberLoad expression of an IsmCurveMember. 
        /// </summary>
        /// The returned value.
        double Thickness { get;  }
        /// <summary>
        /// The IsmVolumeExtrusion3D property defined as placement for a memberLoad expression of an IsmCurveMember. 
        /// </summary>
        /// The returned value.
        IsmExtrusionPlacement Placement { get;  }

        /// <summary>
        /// Hidden from COM. It returns the underlying extrusion volume. It hides the IIsmVolume3D
        /// declaration of the same name.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVolumeExtrusion3D GetInterface();

        /// <summary>
        /// Create a IsmVolumeExtrusion3D that is a "morphed" copy of this object, offset from the original by the magnitude of the distance. 
        /// </summary>
        /// <param name="distance">The distance.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolumeExtrusion3D Offset(IIsmPoint3D distance);
        /// <summary>
        /// Express this IsmVolumeExtrusion3D in the given local coordinate system. 
        /// </summary>
        /// <param name="coordinateSystem">The given coordinate system.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolumeExtrusion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Express this IsmVolumeExtrusion3D, given in the coordinate system specified, in global coordinates. 
        /// 
        /// \htmlonly <img src="Bm-ConfigIsmSection3.gif" /> \endhtmlonly
        /// </summary>
        /// <param name="coordinateSystem">The given coordinate system.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolumeExtrusion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }
    /// <summary>
    /// Interface that defines a IsmVolumeIntersection3D.
    ///   The intersection of a IsmVolume3D with any IsmSpace3D (a volume or a surface).
    /// </summary>
    [Guid("5E34F519-8E0C-46B2-A1C4-013708D39571")]
    public interface IIsmVolumeIntersection3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// The first operand IsmVolume3D of Volume Intersection. 
        /// </summary>
        /// The returned value.
        IIsmVolume3D FirstOperand { get;  }
        /// <summary>
        /// The second operand IsmSpace3D of Volume Intersection. 
        /// </summary>
        /// The returned value.
        IIsmSpace3D SecondOperand { get;  }

        /// <summary>
        /// Hidden from COM. It returns the underlying intersection volume. It hides the
        /// IIsmVolume3D declaration of the same name.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVolumeIntersection3D GetInterface();

        /// <summary>
        /// Create a IsmVolumeIntersection3D that is a "morphed" copy of this object, offset from the original by the magnitude of the distance. 
        /// </summary>
        /// <param name="distance">The distance.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolumeIntersection3D Offset(IIsmPoint3D distance);
        /// <summary>
        /// Express this IsmVolumeIntersection3D in the given local coordinate system. 
        /// </summary>
        /// <param name="coordinateSystem">The coordinateSystem.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolumeIntersection3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Express this IsmVolumeIntersection3D, given in the coordinate system specified, in global coordinates. 
        /// </summary>
        /// <param name="coordinateSystem">The coordinateSystem.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolumeIntersection3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }
    /// <summary>
    /// Interface that defines an IsmVolumeUnion3D.
    ///   Represents a volume unit of 2 IsmVolume3Ds. Both IsmVolume3D operands are nonzero volumes that can overlap or have no overlap between them.
    /// </summary>
    [Guid("FC0EF159-3833-498D-AA71-57FDC279567D")]
    public interface IIsmVolumeUnion3D : IIsmVolume3D, IIsmSpace3D, IIsmGeometric3D, IIsmGeometric
    {
        /// <summary>
        /// The first operand IsmVolume3D of volume union. 
        /// </summary>
        /// The returned value.
        IIsmVolume3D FirstOperand { get;  }
        /// <summary>
        /// The second operand IsmVolume3D of volume union. 
        /// </summary>
        /// The returned value.
        IIsmVolume3D SecondOperand { get;  }

        /// <summary>
        /// Hidden from COM. It returns the underlying union volume. It hides the IIsmVolume3D
        /// declaration of the same name.
        /// </summary>
        [ComVisible(false)]
        Bentley.Structural.Ism.Api_5_0.IIsmVolumeUnion3D GetInterface();

        /// <summary>
        /// Create a IsmVolumeUnion3D that is a "morphed" copy of this object, offset from the original by the magnitude of the distance. 
        /// </summary>
        /// <param name="distance">The distance.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolumeUnion3D Offset(IIsmPoint3D distance);
        /// <summary>
        /// Express this IsmVolumeUnion3D in the given local coordinate system. 
        /// </summary>
        /// <param name="coordinateSystem">The coordinateSystem.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolumeUnion3D InLocalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
        /// <summary>
        /// Express this IsmVolumeUnion3D, given in the coordinate system specified, in global coordinates. 
        /// </summary>
        /// <param name="coordinateSystem">The coordinateSystem.<param>
        /// The returned value.
        /// 
        /// Exceptions:
        ///   T:System.NullReferenceException
        IIsmVolumeUnion3D InGlobalCoordinates(IIsmCoordinateSystem3D coordinateSystem);
    }
    /// <summary>
    /// The fixed Guid is the interface identity that COM clients bind to. Changing it breaks
    /// existing clients. COM cannot expose generic interfaces, so this non-generic interface stands
    /// in for IList of aluminum for COM callers.
    /// </summary>
    [Guid("B7C585FC-5A1F-4D35-8107-14A6F86B3748")]
    public interface IList_IIsmAluminum_
    {
        /// <summary>
        /// The index is zero-based, following the IList&lt;T&gt; member this mirrors. The setter
        /// replaces the item at that index rather than inserting a new one.
        /// </summary>
        IIsmAluminum this [int Index] { get; set; }
        /// <summary>
        /// This is the number of items. Valid indexes run from 0 to Count minus 1, so an empty list
        /// has no valid index.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, callers should not use Add, Insert, RemoveAt, Clear, Remove or the
        /// indexer setter.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Following IList&lt;T&gt;, this returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmAluminum Item);
        /// <summary>
        /// Following IList&lt;T&gt;, an Index equal to Count appends the item at the end.
        /// </summary>
        void Insert(int Index, IIsmAluminum Item);
        /// <summary>
        /// Removing shifts every later item down by one. For example, after RemoveAt(0) on three
        /// items, the old index 2 becomes index 1.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// This appends at the end, so the new item's index is the old Count.
        /// </summary>
        void Add(IIsmAluminum Item);
        /// <summary>
        /// Afterwards Count is 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// This is true when IndexOf would return 0 or more.
        /// </summary>
        bool Contains(IIsmAluminum Item);
        /// <summary>
        /// This returns false, instead of failing, when the item is not present. Following
        /// IList&lt;T&gt;, it removes only the first match.
        /// </summary>
        bool Remove(IIsmAluminum Item);

        /// <summary>
        /// Hidden from COM. It returns the generic list that this COM view wraps, so managed code
        /// can use it directly.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmAluminum> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM interface identity and must not change. This is a non-generic COM
    /// mirror of the list of area surface rebar.
    /// </summary>
    [Guid("01FCE2B6-DF68-43EB-A25F-474E7CAE3ACB")]
    public interface IList_IIsmAreaSurfaceRebar_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item rather than inserting one.
        /// </summary>
        IIsmAreaSurfaceRebar this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, the members that change the list should not be called.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmAreaSurfaceRebar Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmAreaSurfaceRebar Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmAreaSurfaceRebar Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmAreaSurfaceRebar Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmAreaSurfaceRebar Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list for managed callers.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmAreaSurfaceRebar> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of built-up
    /// section components.
    /// </summary>
    [Guid("4D7E142F-E4C3-49A2-B5FE-BF87DDDB9628")]
    public interface IList_IIsmBuiltUpSectionComponent_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmBuiltUpSectionComponent this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmBuiltUpSectionComponent Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmBuiltUpSectionComponent Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmBuiltUpSectionComponent Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmBuiltUpSectionComponent Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmBuiltUpSectionComponent Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSectionComponent> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of built-up
    /// sections.
    /// </summary>
    [Guid("315E2E27-DDDA-41AC-9CDC-D8870F383CB7")]
    public interface IList_IIsmBuiltUpSection_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmBuiltUpSection this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmBuiltUpSection Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmBuiltUpSection Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmBuiltUpSection Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmBuiltUpSection Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmBuiltUpSection Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmBuiltUpSection> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of Cartesian
    /// grid lines.
    /// </summary>
    [Guid("5D0271E6-E087-4EB5-B2EE-D9989597D661")]
    public interface IList_IIsmCartesianGridLine_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmCartesianGridLine this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmCartesianGridLine Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmCartesianGridLine Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmCartesianGridLine Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmCartesianGridLine Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmCartesianGridLine Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGridLine> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of Cartesian
    /// grids.
    /// </summary>
    [Guid("AC5D4D78-C160-4341-B4EE-763EC827FF95")]
    public interface IList_IIsmCartesianGrid_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmCartesianGrid this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmCartesianGrid Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmCartesianGrid Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmCartesianGrid Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmCartesianGrid Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmCartesianGrid Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmCartesianGrid> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of circle
    /// parallel rebar.
    /// </summary>
    [Guid("4977997C-402B-4DC5-8F5D-29DDF3BF26FF")]
    public interface IList_IIsmCircleParallelRebar_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmCircleParallelRebar this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmCircleParallelRebar Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmCircleParallelRebar Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmCircleParallelRebar Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmCircleParallelRebar Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmCircleParallelRebar Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmCircleParallelRebar> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of circle tie
    /// rebar.
    /// </summary>
    [Guid("B52CEA70-4F64-49C1-AC8C-4463D637ED43")]
    public interface IList_IIsmCircleTieRebar_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmCircleTieRebar this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmCircleTieRebar Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmCircleTieRebar Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmCircleTieRebar Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmCircleTieRebar Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmCircleTieRebar Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmCircleTieRebar> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of circular
    /// grid lines.
    /// </summary>
    [Guid("167ECFCD-CA76-4128-B55B-2FFBD4426C15")]
    public interface IList_IIsmCircularGridLine_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmCircularGridLine this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmCircularGridLine Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmCircularGridLine Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmCircularGridLine Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmCircularGridLine Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmCircularGridLine Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmCircularGridLine> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of composite
    /// decks.
    /// </summary>
    [Guid("C170B569-EE06-4E95-BFB2-EE8A15ED64EF")]
    public interface IList_IIsmCompositeDeck_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmCompositeDeck this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmCompositeDeck Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmCompositeDeck Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmCompositeDeck Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmCompositeDeck Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmCompositeDeck Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmCompositeDeck> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of concentrated
    /// surface rebar.
    /// </summary>
    [Guid("89B51022-F5F1-44D9-B8E3-6781004AFD8B")]
    public interface IList_IIsmConcentratedSurfaceRebar_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmConcentratedSurfaceRebar this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmConcentratedSurfaceRebar Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmConcentratedSurfaceRebar Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmConcentratedSurfaceRebar Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmConcentratedSurfaceRebar Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmConcentratedSurfaceRebar Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmConcentratedSurfaceRebar> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of concrete
    /// materials.
    /// </summary>
    [Guid("4EE54DE0-3851-4CDF-8D47-AE9FEE7E685C")]
    public interface IList_IIsmConcrete_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmConcrete this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmConcrete Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmConcrete Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmConcrete Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmConcrete Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmConcrete Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmConcrete> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of curve force
    /// member loads.
    /// </summary>
    [Guid("CB3586D2-EED0-4A16-8892-7285418D0508")]
    public interface IList_IIsmCurveForceMemberLoad_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmCurveForceMemberLoad this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmCurveForceMemberLoad Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmCurveForceMemberLoad Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmCurveForceMemberLoad Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmCurveForceMemberLoad Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmCurveForceMemberLoad Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveForceMemberLoad> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of curve
    /// members.
    /// </summary>
    [Guid("347488A0-B3CD-4FD4-AA6E-50A587E145C5")]
    public interface IList_IIsmCurveMember_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmCurveMember this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmCurveMember Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmCurveMember Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmCurveMember Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmCurveMember Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmCurveMember Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveMember> GetInterface();
    }
    /// <summary>
    /// The fixed Guid is the COM identity. This is a non-generic mirror of the list of curve
    /// supports.
    /// </summary>
    [Guid("F3A6600E-D20F-4801-8D98-50A0C9929C68")]
    public interface IList_IIsmCurveSupport_
    {
        /// <summary>
        /// The index is zero-based, and the setter replaces an item.
        /// </summary>
        IIsmCurveSupport this [int Index] { get; set; }
        /// <summary>
        /// Valid indexes run from 0 to Count minus 1.
        /// </summary>
        int Count { get; }
        /// <summary>
        /// When this is true, avoid the members that change the list.
        /// </summary>
        bool IsReadOnly { get; }

        /// <summary>
        /// Returns -1 when the item is absent.
        /// </summary>
        int IndexOf(IIsmCurveSupport Item);
        /// <summary>
        /// An Index equal to Count appends the item.
        /// </summary>
        void Insert(int Index, IIsmCurveSupport Item);
        /// <summary>
        /// Later items shift down by one.
        /// </summary>
        void RemoveAt(int Index);
        /// <summary>
        /// The new item's index is the old Count.
        /// </summary>
        void Add(IIsmCurveSupport Item);
        /// <summary>
        /// Count becomes 0.
        /// </summary>
        void Clear();
        /// <summary>
        /// Matches IndexOf being 0 or more.
        /// </summary>
        bool Contains(IIsmCurveSupport Item);
        /// <summary>
        /// Returns false when the item is absent, and removes only the first match.
        /// </summary>
        bool Remove(IIsmCurveSupport Item);

        /// <summary>
        /// Hidden from COM. It returns the wrapped generic list.
        /// </summary>
        [ComVisible(false)]
        IList<Bentley.Structural.Ism.Api_5_0.IIsmCurveSupport> GetInterface();
    }
}
