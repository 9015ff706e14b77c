using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using Bentley.GeometryNET;

namespace Bentley.DgnPlatformNET
    {
    /// <summary>
    /// IFacetTopologyTable provides methods to determine identity of topological elements in facet data.
    /// </summary>
    public interface IFacetTopologyTable : IDisposable
        {
        /// <summary>
        /// Gets a value indicating whether this instance is table valid.
        /// </summary>
        /// <value>
        /// 	<c>true</c> if this instance is table valid; otherwise, <c>false</c>.
        /// </value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        [return: MarshalAs(UnmanagedType.U1)] bool _IsTableValid ();
        /// <summary>
        /// Gets the facet count.
        /// </summary>
        /// <value>The facet count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetFacetCount ();
        /// <summary>
        /// Gets the fin count.
        /// </summary>
        /// <value>The fin count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetFinCount ();
        /// <summary>
        /// Gets the point.
        /// </summary>
        /// <value>The point.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        DPoint3d _GetPoint ();
        /// <summary>
        /// Gets the point count.
        /// </summary>
        /// <value>The point count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetPointCount ();
        /// <summary>
        /// Gets the point index count.
        /// </summary>
        /// <value>The point index count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetPointIndexCount ();
        /// <summary>
        /// Gets the normal.
        /// </summary>
        /// <value>The normal.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        DVector3d _GetNormal ();
        /// <summary>
        /// Gets the normal count.
        /// </summary>
        /// <value>The normal count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetNormalCount ();
        /// <summary>
        /// Gets the normal index count.
        /// </summary>
        /// <value>The normal index count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetNormalIndexCount ();
        /// <summary>
        /// Gets the param UV.
        /// </summary>
        /// <value>The param UV.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        DPoint2d _GetParamUV ();
        /// <summary>
        /// Gets the param UV count.
        /// </summary>
        /// <value>The param UV count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetParamUVCount ();
        /// <summary>
        /// Gets the param UV index count.
        /// </summary>
        /// <value>The param UV index count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetParamUVIndexCount ();
        /// <summary>
        /// Gets the fin data count.
        /// </summary>
        /// <value>The fin data count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetFinDataCount ();
        /// <summary>
        /// Gets the fin edge count.
        /// </summary>
        /// <value>The fin edge count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetFinEdgeCount ();
        /// <summary>
        /// Gets the fin fin count.
        /// </summary>
        /// <value>The fin fin count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetFinFinCount ();
        /// <summary>
        /// Gets the facet fin count.
        /// </summary>
        /// <value>The facet fin count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetFacetFinCount ();
        /// <summary>
        /// Gets the facet face count.
        /// </summary>
        /// <value>The facet face count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetFacetFaceCount ();
        /// <summary>
        /// Gets the strip face count.
        /// </summary>
        /// <value>The strip face count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetStripFaceCount ();
        /// <summary>
        /// Gets the strip fin count.
        /// </summary>
        /// <value>The strip fin count.</value>
        [System.Diagnostics.CodeAnalysis.SuppressMessage("Microsoft.Design", "CA1024:UsePropertiesWhereAppropriate")]
        int _GetStripFinCount ();
        }
   }
