namespace Bentley.DgnPlatformNET
{
    // <summary>
    // Class for an AssociativePoint on a View.
    // </summary>
    public class AssociativePoint
    {
        private Bentley.DgnPlatform.AssocPoint m_native;

        /// <summary>
        /// The constructor leaves m_native at its default value; nothing here sets it.
        /// </summary>
        public AssociativePoint()
        {
        }

        /// <summary>
        /// Bitmask for specifying what element types/cases one wants options to specify point interpretations for.
        /// </summary>
        [System.Flags]
        public enum CreateMask
        {
            /// <summary>
            /// Apply options to dimension elements
            /// </summary>
            Dimension = 1,
            /// <summary>
            /// Apply options to MLine elements
            /// </summary>
            MLine     = 2,
            /// <summary>
            /// Apply options to Cell elements
            /// </summary>
            Cells     = 4,
            /// <summary>
            /// Apply options to Linear elements
            /// </summary>
            Linear    = 8,
            /// <summary>
            /// Apply options to Note elements
            /// </summary>
            Note      = 16
        };

        /// <summary>
        /// Options for interpreting a point without an element snap during a "Create"
        /// </summary>
        [System.Flags]
        public enum CreateOptions
        {
            /// <summary>
            /// Point must be interpreted based on sample data.
            /// </summary>
            Normal               = 0,                                     
            /// <summary>
            /// Create a point that represents a "far" element. A 2D point maps to the original view depth, and is unaffected if the view is moved. A 3D point is treated as a pure 2D point ignoring Z data, i.e. Z = 0
            /// </summary>
            DisallowFarElement   = 1,    
            /// <summary>
            /// Not valid if snapped geometry is generated from an ISessionMgr
            /// </summary>
            DisallowCustom       = 2,        
            /// <summary>
            /// Allows points to be interpreted using algorithms such as AccuSnap, smart constraints, and/or AccuDraw in order to produce a ClosestPoint::Adjusted type AssocPoint. The default (AssocPoint::kCreateOption_Normal) is to ignore those algorithms.
            /// </summary>
            AllowAdjustedPoints  = 4, 
        };

        /// <summary>
        /// Used to select what part of an arc a point is attached to.
        /// </summary>
        /// <remarks>
        /// Only used with ClosestPoint::Adjusted
        /// </remarks>
        public enum ArcLocation
        {
            /// <summary>
            /// Track the angle around the arc the point was identified at and adjust it by that proportion from current parameters.
            /// </summary>
            Angle  = 0,
            /// <summary>
            /// Point is maintained at the center of arc, independent of any changes to the parameters.
            /// </summary>
            Center = 1,
            /// <summary>
            /// Point is maintained at start location of arc.
            /// </summary>
            Start  = 2, 
            /// <summary>
            /// Point is maintained at end location of arc.
            /// </summary>
            End    = 3             
        };
    }
}
