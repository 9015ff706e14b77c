// Members of Bentley.DgnPlatformNET's display-style API that the ISM engine support (201, IsmDncHelper) calls in
// another version's form, over the CAD platform stand-in (stubs/DgnPlatform). The stand-in's display-style natives
// keep no styles (they answer defaults), so no named style is found in a file, and a style made here carries its
// flags and overrides only in this wrapper.
using System;

namespace Bentley.DgnPlatformNET
    {
    public static partial class DisplayStyleManager
        {
        /// <summary>Whether the file holds a display style of this name.</summary>
        public static bool DoesDisplayStyleExistInFile (string name, DgnFile dgnFile)
            {
            if (null == dgnFile)
                throw new ArgumentNullException ("dgnFile");
            return false;
            }
        }

    public partial class DisplayStyle
        {
        /// <summary>The wrapper that CreateFromNative fills (the class had only the implicit constructor).</summary>
        internal DisplayStyle ()
            {
            }

        /// <summary>A new display style of this name for the file (not yet written to it).</summary>
        public DisplayStyle (DgnFile dgnFile, string name)
            {
            if (null == dgnFile)
                throw new ArgumentNullException ("dgnFile");
            if (string.IsNullOrEmpty (name))
                throw new ArgumentNullException ("name");
            }

        /// <summary>Sets the style's flags (the stand-in's natives keep none).</summary>
        public void SetFlags (DisplayStyleFlags flags)
            {
            }
        }

    public partial struct DisplayStyleFlags
        {
        const int OverrideBackgroundColorBit = 1, DisplayVisibleEdgesBit = 2, ApplyEdgeStyleToLinesBit = 4;

        bool Get (int bit) { return 0 != (m__0 & bit); }

        void Set (int bit, bool value) { m__0 = value ? (m__0 | bit) : (m__0 & ~bit); }

        public bool OverrideBackgroundColor { get { return Get (OverrideBackgroundColorBit); } set { Set (OverrideBackgroundColorBit, value); } }

        public bool DisplayVisibleEdges { get { return Get (DisplayVisibleEdgesBit); } set { Set (DisplayVisibleEdgesBit, value); } }

        public bool ApplyEdgeStyleToLines { get { return Get (ApplyEdgeStyleToLinesBit); } set { Set (ApplyEdgeStyleToLinesBit, value); } }
        }

    public partial class ViewDisplayOverrides
        {
        /// <summary>Transparency of the view's elements, 0 (opaque) to 1.</summary>
        public double Transparency { get; set; }

        /// <summary>Colour index of the view's background.</summary>
        public uint BackgroundColor { get; set; }
        }
    }
