using System.Runtime.InteropServices;
using System.Diagnostics.CodeAnalysis;
using Bentley.DgnPlatformNET.FileIO;
using Bentley.DgnPlatformNET.Elements;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// Topology of an element.
    /// </summary>
    public interface IElemTopology
        {
        /// <summary>
        /// Creates a copy of this topology.
        /// </summary>
        /// <returns>The copy</returns>
        IElemTopology Clone();

        /// <summary>
        /// Compares this topology with another.
        /// </summary>
        /// <param name="otherTopo">The topology to compare with</param>
        /// <returns>Result of the comparison</returns>
        int Compare(IElemTopology otherTopo);
        }

    /// <summary>
    /// An interface that can pick geometry and surfaces. The methods of this interface are only meaningful when called within
    /// the context of a locate or snap operation.
    /// </summary>
    public interface IPickGeom
        {
        /// <summary>
        /// Gets a value indicating whether the pick is a boresite pick.
        /// </summary>
        /// <value><c>true</c> if boresite; otherwise, <c>false</c>.</value>
        bool IsBoresite { [return:MarshalAs(UnmanagedType.U1)] get; }

        /// <summary>
        /// Gets a value indicating whether the pick is for a snap operation.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if decomposition being generated is for a snap operation
        /// </value>
        bool IsSnap { [return:MarshalAs(UnmanagedType.U1)] get; }

        /// <summary>
        /// Gets the pick cursor location in view coordinates.
        /// </summary>
        /// <returns>View coordinates of pick cursor</returns>
        DPoint4d GetPickPointView();

        /// <summary>
        /// Gets the pick cursor location in root model coordinates.
        /// </summary>
        /// <returns>Root model cordinates of pick cursor</returns>
        DPoint3d GetPickPointRoot();

        /// <summary>
        /// Gets the topology of the element being examined.
        /// </summary>
        /// <returns>The element topology.</returns>
        IElemTopology GetElementTopology();

        /// <summary>
        /// Sets the topology of the element being examined.
        /// </summary>
        /// <param name="topo">The topology.</param>
        void SetElemTopology(IElemTopology topo);

        /// <summary>
        /// Determines whether a point is visible.
        /// </summary>
        /// <param name="screenPt">View coordinates in pixels.</param>
        /// <param name="boresite">True for a boresite test.</param>
        [SuppressMessage("Microsoft.Naming",
            "CA1720:IdentifiersShouldNotContainTypeNames", MessageId="bool",
            Justification="Mimics native MicroStation IPickGeom struct.")]
        [return:MarshalAs(UnmanagedType.U1)]
        bool IsPointVisible(DPoint3d screenPt, [MarshalAs(UnmanagedType.U1)] bool boresite);

        /// <summary>
        /// Sets the <see cref="Bentley.DgnPlatformNET.HitPriority">HitPriority</see> override.
        /// </summary>
        void SetHitPriorityOverride(HitPriority priority);

        /// <summary>
        /// Sets the path cursor index.
        /// </summary>
        void SetPathCursorIndex();

        /// <summary>
        /// Adds a hit.
        /// </summary>
        /// <param name="hitPtScreen">Hit position in view coordinates.</param>
        /// <param name="hitPtLocal">Hit position in local coordinates.</param>
        /// <param name="priority">Controls which of multiple hit points will be chosen.</param>
        void AddHit(DPoint4d hitPtScreen, DPoint3d hitPtLocal, HitPriority priority);
        }

    /// <summary>Specifies the priority of a hit. HitPriority is used when there are multiple hits coincident with
    /// the input values. <see cref="M:Bentley.DgnPlatformNET.IPickGeom.AddHit"/></summary>
    public enum HitPriority
        {
        /// <summary>Highest priority.</summary>
        Highest=0,

        /// <summary>Hits on an origin.</summary>
        Origin=400,

        /// <summary>Hits on a cell origin.</summary>
        CellOrigin=400,

        /// <summary>Hits on a text box.</summary>
        TextBox=550,

        /// <summary>Hits on a vertex.</summary>
        Vertex=300,

        /// <summary>Hits on an interior.</summary>
        Interior=600,

        /// <summary>Hits on a compound.</summary>
        Compound=500,

        /// <summary>Hits on an edge.</summary>
        Edge=400,

        }
    }
