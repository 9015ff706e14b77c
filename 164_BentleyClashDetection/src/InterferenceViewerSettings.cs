/*
 * Holds the viewer's display options for clash results: visibility flags for elements A and B,
 * display style names, zoom and neighborhood extents, and highlight colors and transparencies. The
 * constructor copies most starting values from ConfigHelper and allocates seven native blocks on
 * the unmanaged heap: six HiliteSettings for hard and clearance clashes of element A, element B
 * and both, plus one PointCloudColorSettings. GetHiliteSettings and GetPointCloudHiliteColors
 * choose among these blocks from a ClashElementDetails, while the color and transparency accessors
 * read or write only the A and B blocks. The blocks belong to this instance and are released by
 * FreeResources through Dispose or the finalizer, after which the pointers are null and the
 * pointer-based members must not be called.
 */
using System;
using System.Drawing;
using System.Runtime.InteropServices;
using Bentley.Exceptions;
using Bentley.ECObjects.Instance;
using Bentley.UI.Controls;

namespace Bentley.ClashDetection
{
    /// <summary>
    /// Class encapsulates all viewer settings.
    /// </summary>
    public partial class InterferenceViewerSettings : IDisposable
    {
        #region Members
        /// <summary>
        /// Set only at the end of FreeResources; CheckDisposed reads it so that a second explicit
        /// Dispose throws ObjectDisposedException.
        /// </summary>
        private bool m_isDisposed = false;
        /// <summary>
        /// Both show flags start as true rather than coming from configuration; GetHiliteSettings
        /// uses them to ignore an element's A or B membership, while GetPointCloudHiliteColors does
        /// not read them.
        /// </summary>
        bool m_showElementA = true;
        bool m_showElementB = true;
        bool m_hideSurroundings;
        bool m_hideBackground;
        /// <summary>
        /// There is no public setter for this value here; the constructor fills it through
        /// SetClashDisplayStyle.
        /// </summary>
        string m_clashDisplayStyle;
        string m_neighborhoodDisplayStyle;
        string m_backgroundDisplayStyle;
        bool m_excludeOccludingElements;
        int m_neighborhoodExtent;
        /// <summary>
        /// These bounds are only reported through NeighborhoodExtentMinimum and
        /// NeighborhoodExtentMaximum; the NeighborhoodExtent setter stores whatever it is given, so
        /// any range limit is up to the code that sets it.
        /// </summary>
        static int MINIMUM_NEIGHBORHOOD = -80;
        static int MAXIMUM_NEIGHBORHOOD = 800;
        bool m_zoomOnlySelectedView;
        int m_zoomExtent;
        /// <summary>
        /// Reported through ZoomExtentMinimum and ZoomExtentMaximum; the range runs from -500 up to
        /// 85, and the ZoomExtent setter does not apply it.
        /// </summary>
        static int MAXIMUM_ZOOM = 85;
        static int MINIMUM_ZOOM = -500;
        /// <summary>
        /// Each pointer refers to a block allocated in the constructor and owned by this instance
        /// until FreeResources frees it and sets it to null. The A and B blocks can be changed
        /// later through the color and transparency setters, but the AandB blocks get their values
        /// only at construction.
        /// </summary>
        unsafe HiliteSettings* m_hardHiliteSettingsA;
        unsafe HiliteSettings* m_clearanceHiliteSettingsA;
        unsafe HiliteSettings* m_hardHiliteSettingsB;
        unsafe HiliteSettings* m_clearanceHiliteSettingsB;
        unsafe HiliteSettings* m_hardHiliteSettingsAandB;
        unsafe HiliteSettings* m_clearanceHiliteSettingsAandB;
        /// <summary>
        /// A single shared block; each call to GetPointCloudHiliteColors overwrites its hard and
        /// clearance colors before returning it.
        /// </summary>
        unsafe PointCloudColorSettings* m_pointcloudColorSettings;
        /// <summary>
        /// Set once in the constructor and read-only afterwards.
        /// </summary>
        uint m_othersTransparency;
        bool m_animateTransitions;
        #endregion Members

        /// <summary>
        /// Constructor
        /// </summary>
        public unsafe InterferenceViewerSettings()
        {
            // Configuration values are copied into fields once here and are not read again, so
            // later setter calls change only this instance.
            m_zoomExtent = ConfigHelper.ZoomExtent;
            m_neighborhoodExtent = ConfigHelper.NeighborhoodExtent;
            m_hideSurroundings = ConfigHelper.HideSurroundings;
            m_hideBackground = ConfigHelper.HideBackground;
            m_excludeOccludingElements = ConfigHelper.ExcludeOccludingElements;
            m_zoomOnlySelectedView = ConfigHelper.ZoomOnlySelectedView;
            m_animateTransitions = ConfigHelper.AnimateTransitions;
            m_othersTransparency = ConfigHelper.OthersTransparency;
            m_neighborhoodDisplayStyle = ConfigHelper.DisplayStyleInsideClipVolume;
            m_backgroundDisplayStyle = ConfigHelper.DisplayStyleOutsideClipVolume;

            // AllocHGlobal does not clear the memory it returns, so the next line writes a default
            // HiliteSettings over it before any setter runs.
            m_hardHiliteSettingsA = (HiliteSettings*)Marshal.AllocHGlobal(sizeof(HiliteSettings));
            *m_hardHiliteSettingsA = new HiliteSettings();
            m_hardHiliteSettingsA->SetRgbColor((int)ConfigHelper.HardClashColorA);
            m_hardHiliteSettingsA->SetTransparency((int)ConfigHelper.HardClashTransparencyA);

            m_hardHiliteSettingsB = (HiliteSettings*)Marshal.AllocHGlobal(sizeof(HiliteSettings));
            *m_hardHiliteSettingsB = new HiliteSettings();
            m_hardHiliteSettingsB->SetRgbColor((int)ConfigHelper.HardClashColorB);
            m_hardHiliteSettingsB->SetTransparency((int)ConfigHelper.HardClashTransparencyB);

            m_clearanceHiliteSettingsA = (HiliteSettings*)Marshal.AllocHGlobal(sizeof(HiliteSettings));
            *m_clearanceHiliteSettingsA = new HiliteSettings();
            m_clearanceHiliteSettingsA->SetRgbColor((int)ConfigHelper.ClearanceClashColorA);
            m_clearanceHiliteSettingsA->SetTransparency((int)ConfigHelper.ClearanceClashTransparencyA);

            m_clearanceHiliteSettingsB = (HiliteSettings*)Marshal.AllocHGlobal(sizeof(HiliteSettings));
            *m_clearanceHiliteSettingsB = new HiliteSettings();
            m_clearanceHiliteSettingsB->SetRgbColor((int)ConfigHelper.ClearanceClashColorB);
            m_clearanceHiliteSettingsB->SetTransparency((int)ConfigHelper.ClearanceClashTransparencyB);

            m_hardHiliteSettingsAandB = (HiliteSettings*)Marshal.AllocHGlobal(sizeof(HiliteSettings));
            *m_hardHiliteSettingsAandB = new HiliteSettings();
            // The combined block for elements that belong to both sets gets a color from
            // ColorUtility.MixColors of the A and B hard clash colors.
            m_hardHiliteSettingsAandB->SetRgbColor((int)ColorUtility.MixColors((int)ConfigHelper.HardClashColorA, (int)ConfigHelper.HardClashColorB));
            // Uses the average of the two transparencies, truncated by the int cast; for example,
            // 30 and 45 give 75 * 0.5 = 37.5, which becomes 37.
            m_hardHiliteSettingsAandB->SetTransparency((int)((ConfigHelper.HardClashTransparencyA + ConfigHelper.HardClashTransparencyB) * 0.5));

            m_clearanceHiliteSettingsAandB = (HiliteSettings*)Marshal.AllocHGlobal(sizeof(HiliteSettings));
            *m_clearanceHiliteSettingsAandB = new HiliteSettings();
            // Same mixing and averaging as the hard combined block, using the clearance colors and
            // transparencies.
            m_clearanceHiliteSettingsAandB->SetRgbColor((int)ColorUtility.MixColors((int)ConfigHelper.ClearanceClashColorA, (int)ConfigHelper.ClearanceClashColorB));
            m_clearanceHiliteSettingsAandB->SetTransparency((int)((ConfigHelper.ClearanceClashTransparencyA + ConfigHelper.ClearanceClashTransparencyB) * 0.5));

            // Only the no-clash color, its transparency, its enable flag and its weight are set
            // here; HardClashColor and ClearanceClashColor keep their defaults until
            // GetPointCloudHiliteColors fills them.
            m_pointcloudColorSettings = (PointCloudColorSettings*)Marshal.AllocHGlobal(sizeof(PointCloudColorSettings));
            *m_pointcloudColorSettings = new PointCloudColorSettings();
            m_pointcloudColorSettings->HNoClashColor = (int)ConfigHelper.NoClashPointCloudColor;
            m_pointcloudColorSettings->NoClashPointCloudColor.SetTransparency((int)ConfigHelper.NoClashPointCloudTransparency);
            m_pointcloudColorSettings->NoClashPointCloudColor.IsEnabled = (bool)ConfigHelper.ColorNoClashPointCloud;
            // The no-clash entry takes its weight from the ClashPointCloudWeight configuration
            // value.
            m_pointcloudColorSettings->NoClashPointCloudColor.Weight = (int)ConfigHelper.ClashPointCloudWeight;
            // Runs last and goes through a method because ClashDisplayStyle exposes only a getter.
            SetClashDisplayStyle(ConfigHelper.DisplayStyleClashElement);
        }
        /// <summary>
        /// IDispose
        /// </summary>
        public void Dispose()
        {
            // Dispose(true) runs first so that the disposed check happens. If that call throws
            // because the object was already disposed, SuppressFinalize is skipped.
            Dispose(true);
            GC.SuppressFinalize(this);
        }
        /// <summary>
        /// Finalizer
        /// </summary>
        ~InterferenceViewerSettings()
        {
            // The finalizer path skips CheckDisposed, so it never throws. Because FreeResources
            // checks each pointer for null, running it after an earlier Dispose frees nothing
            // twice.
            Dispose(false);
        }
        /// <summary>
        /// Releases resources; checks for a previous disposal when called explicitly.
        /// </summary>
        protected virtual void Dispose([param: MarshalAs(UnmanagedType.U1)]bool disposing)
        {
            // Only explicit disposal checks for an earlier disposal. Both branches free the same
            // native blocks, since this class holds no managed resources that need separate
            // handling.
            if (disposing)
            {
                CheckDisposed();
                FreeResources();
            }
            else
            {
                FreeResources();
            }
        }
        /// <summary>
        /// FreeResources
        /// </summary>
        private unsafe void FreeResources()
        {

            // Each block is freed and then nulled. The blocks do not depend on one another, so the
            // order of release does not matter, and running FreeResources again has no effect.
            if (m_hardHiliteSettingsA != null)
            {
                Marshal.FreeHGlobal((IntPtr)m_hardHiliteSettingsA);
                m_hardHiliteSettingsA = null;
            }

            if (m_clearanceHiliteSettingsA != null)
            {
                Marshal.FreeHGlobal((IntPtr)m_clearanceHiliteSettingsA);
                m_clearanceHiliteSettingsA = null;
            }

            if (m_hardHiliteSettingsB != null)
            {
                Marshal.FreeHGlobal((IntPtr)m_hardHiliteSettingsB);
                m_hardHiliteSettingsB = null;
            }

            if (m_clearanceHiliteSettingsB != null)
            {
                Marshal.FreeHGlobal((IntPtr)m_clearanceHiliteSettingsB);
                m_clearanceHiliteSettingsB = null;
            }

            if (m_hardHiliteSettingsAandB != null)
            {
                Marshal.FreeHGlobal((IntPtr)m_hardHiliteSettingsAandB);
                m_hardHiliteSettingsAandB = null;
            }

            if (m_clearanceHiliteSettingsAandB != null)
            {
                Marshal.FreeHGlobal((IntPtr)m_clearanceHiliteSettingsAandB);
                m_clearanceHiliteSettingsAandB = null;
            }
            if (m_pointcloudColorSettings != null)
            {
                Marshal.FreeHGlobal((IntPtr)m_pointcloudColorSettings);
                m_pointcloudColorSettings = null;
            }

            // Marked as disposed even when every pointer was already null, so an explicit Dispose
            // after this point throws.
            m_isDisposed = true;
        }
        /// <summary>
        /// CheckDisposed
        /// </summary>
        private void CheckDisposed()
        {
            if (m_isDisposed)
                throw new ObjectDisposedException("InterferenceJob");
        }
        /// <summary>
        /// Gets and sets display option to highlight results with element A.
        /// </summary>
        public bool ShowElementA
        {
            // U1 marshals the bool as a single byte for native callers; the same attribute pair
            // appears on every bool accessor in this class.
            [return:  MarshalAs(UnmanagedType.U1)]
            get { return m_showElementA; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_showElementA = value; }
        }
        /// <summary>
        /// Gets and sets display option to highlight results with element B.
        /// </summary>
        public bool ShowElementB
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_showElementB; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_showElementB = value; }
        }
        /// <summary>
        /// Gets and sets display option to hide others.
        /// </summary>
        public bool HideSurroundings
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_hideSurroundings; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_hideSurroundings = value; }
        }
        /// <summary>
        /// Gets and sets display option to hide background.
        /// </summary>
        public bool HideBackground
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_hideBackground; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_hideBackground = value; }
        }
        /// <summary>
        /// Gets display style applied to clash elements.
        /// </summary>
        public string ClashDisplayStyle
        {
            // Read-only here; the value comes from SetClashDisplayStyle in the constructor.
            get { return m_clashDisplayStyle; }
        }
        /// <summary>
        /// Gets and sets display style applied to neighborhood/ surroundings elements.
        /// </summary>
        public string NeighborhoodDisplayStyle
        {
            get { return m_neighborhoodDisplayStyle; }
            set { m_neighborhoodDisplayStyle = value; }
        }
        /// <summary>
        /// Gets or sets the display style to be applied to elements beyond a zoom extent around clashing elements and which are outside a view's zoom volume.
        /// </summary>
        public string BackgroundDisplayStyle
        {
            get { return m_backgroundDisplayStyle; }
            set { m_backgroundDisplayStyle = value; }
        }
        /// <summary>
        /// Gets or sets if occluding elements should be hidden.
        /// </summary>
        public bool ExcludeOccludingElements
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_excludeOccludingElements; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_excludeOccludingElements = value; }
        }
        /// <summary>
        /// Gets or sets the neighborhood extent value.
        /// </summary>
        public int NeighborhoodExtent
        {
            // Stored without clamping to NeighborhoodExtentMinimum or NeighborhoodExtentMaximum.
            get { return m_neighborhoodExtent; }
            set { m_neighborhoodExtent = value; }
        }
        /// <summary>
        /// Gets the extent minimum.
        /// </summary>
        public int NeighborhoodExtentMinimum
        {
            get { return MINIMUM_NEIGHBORHOOD; }
        }
        /// <summary>
        /// Gets the extent maximum.
        /// </summary>
        public int NeighborhoodExtentMaximum
        {
            get { return MAXIMUM_NEIGHBORHOOD; }
        }
        /// <summary>
        /// Gets and sets flag for only zooming on selected view.
        /// </summary>
        public bool ZoomOnlySelectedView
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_zoomOnlySelectedView; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_zoomOnlySelectedView = value; }
        }
        /// <summary>
        /// Gets and sets the zoom extent value.
        /// </summary>
        public int ZoomExtent
        {
            // Stored without clamping to ZoomExtentMinimum or ZoomExtentMaximum.
            get { return m_zoomExtent; }
            set { m_zoomExtent = value; }
        }
        /// <summary>
        /// Gets the extent minimum.
        /// </summary>
        public int ZoomExtentMinimum
        {
            get { return MINIMUM_ZOOM; }
        }
        /// <summary>
        /// Gets the extent maximum.
        /// </summary>
        public int ZoomExtentMaximum
        {
            get { return MAXIMUM_ZOOM; }
        }
        /// <summary>
        /// Gets the correct settings from a pair of elements.
        /// </summary>
        public unsafe HiliteSettings* GetHiliteSettings(ClashElementDetails* elementDetails)
        {
            // Membership in set A counts only while ShowElementA is on, and the same holds for B.
            // For example, an element in both sets with ShowElementB off and a hard clash gets
            // m_hardHiliteSettingsA rather than the combined block.
            bool useA = elementDetails->m_IsSetA && m_showElementA;
            bool useB = elementDetails->m_IsSetB && m_showElementB;
            bool useHard = elementDetails->m_HasHardClash;

            if (useA && useB)
                return (useHard) ? m_hardHiliteSettingsAandB : m_clearanceHiliteSettingsAandB;

            else if (useA)
                return (useHard) ? m_hardHiliteSettingsA : m_clearanceHiliteSettingsA;

            else if (useB)
                return (useHard) ? m_hardHiliteSettingsB : m_clearanceHiliteSettingsB;

            // Returned when the element is in neither set or when the sets it belongs to are
            // hidden, so callers must handle null.
            return null;
        }

        public unsafe PointCloudColorSettings* GetPointCloudHiliteColors(ClashElementDetails* elementDetails)
        {
            // Unlike GetHiliteSettings, the show flags are not consulted here, so hiding A or B
            // does not change point cloud colors.
            bool useA = elementDetails->m_IsSetA;
            bool useB = elementDetails->m_IsSetB;
            if (useA && useB)
            {
                m_pointcloudColorSettings->HardClashColor = m_hardHiliteSettingsAandB->GetRgbColor();
                m_pointcloudColorSettings->ClearanceClashColor = m_clearanceHiliteSettingsAandB->GetRgbColor();
            }
            else if (useA)
            {
                m_pointcloudColorSettings->HardClashColor = m_hardHiliteSettingsA->GetRgbColor();
                m_pointcloudColorSettings->ClearanceClashColor = m_clearanceHiliteSettingsA->GetRgbColor();
            }
            else if (useB)
            {
                m_pointcloudColorSettings->HardClashColor = m_hardHiliteSettingsB->GetRgbColor();
                m_pointcloudColorSettings->ClearanceClashColor = m_clearanceHiliteSettingsB->GetRgbColor();
            }
            else
            {
                // An element in neither set falls back to the A colors.
                m_pointcloudColorSettings->HardClashColor = m_hardHiliteSettingsA->GetRgbColor();
                m_pointcloudColorSettings->ClearanceClashColor = m_clearanceHiliteSettingsA->GetRgbColor();
            }
            // Every call returns the same pointer, so values read through a pointer from an
            // earlier call reflect the most recent call.
            return m_pointcloudColorSettings;
        }
        /// <summary>
        /// Gets the others transparency.
        /// </summary>
        public uint OthersTransparency
        {
            get { return m_othersTransparency; }
        }

        /// <summary>
        /// Gets and sets flag for animating between views.
        /// </summary>
        public bool AnimateTransitions
        {
            [return: MarshalAs(UnmanagedType.U1)]
            get { return m_animateTransitions; }
            [param: MarshalAs(UnmanagedType.U1)]
            set { m_animateTransitions = value; }
        }

        /// <summary>
        /// Gets the color a.
        /// </summary>
        public Color GetColorA(InterferenceType type)
        {
            // The initial value is overwritten by the out parameter of ConvertColor; GetColorIntA
            // selects the block that is converted.
            Color retval = new Color();
            int iColor = GetColorIntA(type);
            ColorUtility.ConvertColor(out retval, iColor);
            return retval;
        }

        /// <summary>
        /// Gets the color b
        /// </summary>
        public Color GetColorB(InterferenceType type)
        {
            Color retval = new Color();
            int iColor = GetColorIntB(type);
            ColorUtility.ConvertColor(out retval, iColor);
            return retval;
        }

        /// <summary>
        /// Gets an int representing hilite color A
        /// </summary>
        public unsafe int GetColorIntA(InterferenceType type)
        {
            // Any type other than Clearance selects the hard clash block.
            return (InterferenceType.Clearance == type) ? m_clearanceHiliteSettingsA->GetRgbColor() : m_hardHiliteSettingsA->GetRgbColor();
        }

        /// <summary>
        /// Gets an int representing hilite color B
        /// </summary>
        public unsafe int GetColorIntB(InterferenceType type)
        {
            return (InterferenceType.Clearance == type) ? m_clearanceHiliteSettingsB->GetRgbColor() : m_hardHiliteSettingsB->GetRgbColor();
        }

        /// <summary>
        /// Changes only the A block; the combined AandB block keeps the color mixed at
        /// construction, so elements in both sets are not affected.
        /// </summary>
        public unsafe void SetColorA(InterferenceType type, System.Drawing.Color color)
        {
            int iColor = 0;
            ColorUtility.ConvertColor(out iColor, color);
            if (InterferenceType.Clearance == type)
                m_clearanceHiliteSettingsA->SetRgbColor(iColor);
            else
                m_hardHiliteSettingsA->SetRgbColor(iColor);
        }

        public unsafe void SetColorB(InterferenceType type, System.Drawing.Color color)
        {
            int iColor = 0;
            ColorUtility.ConvertColor(out iColor, color);
            if (InterferenceType.Clearance == type)
                m_clearanceHiliteSettingsB->SetRgbColor(iColor);
            else
                m_hardHiliteSettingsB->SetRgbColor(iColor);
        }

        /// <summary>
        /// Stores the raw int color directly, with no conversion through ColorUtility.
        /// </summary>
        public unsafe void SetColorIntA(InterferenceType type, int iColor)
        {
            if (InterferenceType.Clearance == type)
                m_clearanceHiliteSettingsA->SetRgbColor(iColor);
            else
                m_hardHiliteSettingsA->SetRgbColor(iColor);
        }

        public unsafe void SetColorIntB(InterferenceType type, int iColor)
        {
            if (InterferenceType.Clearance == type)
                m_clearanceHiliteSettingsB->SetRgbColor(iColor);
            else
                m_hardHiliteSettingsB->SetRgbColor(iColor);
        }

        /// <summary>
        /// Writes HNoClashColor, the same field that GetPointCloudNoClashColor reads back.
        /// </summary>
        public unsafe void SetPointCloudNoClashColor(Color color)
        {
            int iColor = 0;
            ColorUtility.ConvertColor(out iColor, color);
            m_pointcloudColorSettings->HNoClashColor = iColor;
        }

        public unsafe Color GetPointCloudNoClashColor()
        {
            int iColor = m_pointcloudColorSettings->HNoClashColor;
            Color retval = new Color();
            ColorUtility.ConvertColor(out retval, iColor);
            return retval;
        }

        /// <summary>
        /// The transparency belongs to the NoClashPointCloudColor entry, which is separate from the
        /// HNoClashColor value used by the color accessors.
        /// </summary>
        public unsafe void SetPointCloudNoClashTransparency(int transparency)
        {
            m_pointcloudColorSettings->NoClashPointCloudColor.SetTransparency(transparency);
        }

        public unsafe int GetPointCloudNoClashTransparency()
        {
            return m_pointcloudColorSettings->NoClashPointCloudColor.GetTransparency();
        }

        /// <summary>
        /// Sets the weight on the same NoClashPointCloudColor entry that the constructor fills from
        /// ClashPointCloudWeight.
        /// </summary>
        public unsafe void SetPointCloudWeight(int val)
        {
            m_pointcloudColorSettings->NoClashPointCloudColor.Weight = val;
        }

        public unsafe int GetPointCloudWeight()
        {
            return m_pointcloudColorSettings->NoClashPointCloudColor.Weight;
        }

        public unsafe void SetPointCloudNoClashColorEnabled([param: MarshalAs(UnmanagedType.U1)]bool val)
        {
            m_pointcloudColorSettings->NoClashPointCloudColor.IsEnabled = val;
        }

        [return: MarshalAs(UnmanagedType.U1)]
        public unsafe bool GetPointCloudNoClashColorEnabled()
        {
            return m_pointcloudColorSettings->NoClashPointCloudColor.IsEnabled;
        }

        /// <summary>
        /// Gets the transparency percent a.
        /// </summary> 
        public unsafe int GetTransparencyA(InterferenceType type)
        {
            // As with the color getters, Clearance selects the clearance block and every other
            // type selects the hard block.
            return (InterferenceType.Clearance == type) ? m_clearanceHiliteSettingsA->GetTransparency() : m_hardHiliteSettingsA->GetTransparency();
        }

        /// <summary>
        /// Gets the transparency percent b.
        /// </summary> 
        public unsafe int GetTransparencyB(InterferenceType type)
        {
            return (InterferenceType.Clearance == type) ? m_clearanceHiliteSettingsB->GetTransparency() : m_hardHiliteSettingsB->GetTransparency();
        }

        /// <summary>
        /// Sets the transparency a.
        /// </summary>
        public unsafe void SetTransparencyA(InterferenceType type, int transparency)
        {
            // Only the A block changes; the combined AandB transparency stays at the average
            // computed in the constructor.
            if (InterferenceType.Clearance == type)
                m_clearanceHiliteSettingsA->SetTransparency(transparency);
            else
                m_hardHiliteSettingsA->SetTransparency(transparency);
        }

        /// <summary>
        /// Sets the transparency b.
        /// </summary>
        public unsafe void SetTransparencyB(InterferenceType type, int transparency)
        {
            if (InterferenceType.Clearance == type)
                m_clearanceHiliteSettingsB->SetTransparency(transparency);
            else
                m_hardHiliteSettingsB->SetTransparency(transparency);
        }
    }
}
