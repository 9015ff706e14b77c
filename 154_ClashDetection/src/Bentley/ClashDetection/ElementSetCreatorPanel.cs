/*
 * Coordinates the element-set editing panel. It holds the level, reference and named-group source
 * controls and the two set controls, and turns set edits into CLASHDETECTION SET<id> ADD or REMOVE
 * key-ins. CanAddToSet and AddToSet compare against the criteria the dialog reports for the active
 * set, so only new criteria are sent. UpdateBox refreshes chosen child controls from a Box bit
 * mask. UpdateVisualization rebuilds the display of sets A and B through the unmanaged
 * ComponentViewContext.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Imaging;
using System.Drawing.Drawing2D;
using Bentley.MicroStation;
using Bentley.MicroStation.WinForms;

using Bentley.ComponentView;
using Bentley.ClashDetection;
using Bentley.UI.Controls.WinForms.GroupPanel;

namespace Bentley.ClashDetection
    {
    internal sealed partial class ElementSetCreatorPanel : TableLayoutPanel
        {
        /// <summary>
        /// Flag combinations: SourceCriteria (7) is Levels|References|NamedGroups (1+2+4),
        /// ElementSets (24) is SetA|SetB (8+16), and All (255) covers every bit UpdateBox tests.
        /// </summary>
        [Flags]
        public enum Box
            {
            None = 0,
            Levels = 1,
            References = 2,
            NamedGroups = 4,
            SetA = 8,
            SetB = 16,
            SourceCriteria = 7,
            ElementSets = 24,
            All = 255
            }

        private unsafe ComponentViewContext* m_VisualizationContext;
        private NamedGroupControl m_NamedGroupControl;
        private LevelControl m_LevelControl;
        private ReferenceControl m_ReferenceControl;
        /// <summary>
        /// UpdateBox indexes this array by SetEnum cast to UInt16, while the notify methods use
        /// slots 0 and 1 directly.
        /// </summary>
        private ElementSetControl[] m_SetControls;
        private InterferenceManagerDialog m_Dialog;
        private int m_colorA;
        private int m_colorB;
        private int m_colorBoth;

        /// <summary>
        /// Draws a clash-polygon icon at the preferred icon size. The polygon is built from the
        /// smaller of the two dimensions, filled in the given color and outlined 2 pixels wide. The
        /// outline color halves each channel, so (200,100,50) gives (100,50,25). The bitmap goes to
        /// the panel header and the Graphics is disposed.
        /// </summary>
        private void AddColorIcon(GroupPanel panel, Color color) 
            {
            Size size = Utility.GetPreferredIconSize();
            Bitmap bitmap = new Bitmap(size.Height, size.Width);
            Graphics graphics = Graphics.FromImage(bitmap);
            graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
            Color pen = Color.FromArgb(color.R >> 1, color.G >> 1, color.B >> 1);
            int radius = (size.Height < size.Width) ? size.Height : size.Width;
            PointF[] points = Module1.generateClashPolygon((uint) radius);
            graphics.FillPolygon(new SolidBrush(color), points);
            graphics.DrawPolygon(new Pen(pen, 2.0f), points);
            panel.Header.Icon = bitmap;
            if (null != graphics) graphics.Dispose();
            }
        
        /// <summary>
        /// Forwards the job property change to both set controls.
        /// </summary>
        internal void NotifyActiveJobPropertyChanged(InterferenceJobProperty props)
            {
            m_SetControls[0].NotifyActiveJobPropertyChanged(props);
            m_SetControls[1].NotifyActiveJobPropertyChanged(props);
            }

        internal void NotifyActiveJobStatusChanged()
            {
            m_SetControls[0].NotifyActiveJobStatusChanged();
            m_SetControls[1].NotifyActiveJobStatusChanged();
            }

        internal unsafe void UpdateVisualization(bool showFormWhenBusy)
            {
            // With set visualization turned off, it disables visualization and stops here.
            if (!m_Dialog.VisualizeSets)
                {
                DisableVisualization();
                return;
                }
            // With no active model (a zero model ref), it returns without touching the
            // visualization.
            if (IntPtr.Zero == MdlSystem.GetActiveModelRef())
                {
                return;                
                }
            EnableVisualization(true);
            BusyCursor cursor = null;
            BusyForm form = null;
            // Shows a BusyForm when asked to; otherwise it shows only a busy cursor.
            if (showFormWhenBusy)
                {
                form = new BusyForm("WaitDialog_TitleUpdateVisualization", "WaitDialog_LabelUpdateVisualization");
                }
            else
                {
                cursor = new BusyCursor();
                }    
            // Order matters: empty the context, traverse sets A and B into it, then add it back to
            // the visualization.
            ClearFromVisualizationContext();
            // Extended abort is switched on with 1 only around the traversal and back off with 0
            // right after it.
            MdlSystem.mdlSystem_extendedAbortEnable(1);
            ElementSetTraversal.Traverse(m_elementSetTraverseDelegate, m_Dialog.GetActiveElementSet(SetEnum.A), m_Dialog.GetActiveElementSet(SetEnum.B), m_VisualizationContext);        
            MdlSystem.mdlSystem_extendedAbortEnable(0);
            AddToVisualizationContext();
            EnableVisualization(false);
            if (null != form) 
                {
                // KeepAlive keeps the busy indicator reachable until the traversal has finished;
                // it is disposed afterwards.
                GC.KeepAlive(form);
                form.Dispose();
                }
            else if (null != cursor) 
                {
                GC.KeepAlive(cursor);
                cursor.Dispose();
                }    
            }

        internal unsafe void ClearVisualization()
            {
            ClearFromVisualizationContext();
            DisableVisualization();
            }

        public InterferenceManagerDialog Dialog
            {
            get{return m_Dialog;}
            }

        /// <summary>
        /// Returns true at the first criterion not already in the set, and false when every one is
        /// present or the list is empty. With the set holding {L1}, the list {L1, L2} gives true at
        /// L2, and the list {L1} gives false.
        /// </summary>
        public bool CanAddToSet(SetEnum id, CriteriaList list)    
            {
            ElementSet set = m_Dialog.GetActiveElementSet(id);
            CriteriaList present = set.Criteria;
            foreach (Criteria criteria in list)
                {
                if (present.Contains(criteria)) 
                    {
                    continue;
                    }
                else 
                    {
                    return true;
                    }
                }
            return false;
            }
            
        /// <summary>
        /// Sends one ADD key-in for each criterion the set lacks, naming its type through
        /// Module1.getKeyinName and quoting its Identifier. The present list is read once, before
        /// the loop.
        /// </summary>
        public void AddToSet(SetEnum id, CriteriaList list)    
            {
            ElementSet set = m_Dialog.GetActiveElementSet(id);
            CriteriaList present = set.Criteria;
            foreach (Criteria criteria in list)
                {
                if (present.Contains(criteria)) continue;
                else
                    {
                    Utility.SendSynchronizedKeyin(String.Format("CLASHDETECTION SET{0} ADD {1} \"{2}\"", id, Module1.getKeyinName(criteria), criteria.Identifier));
                    }
                }
            }

        /// <summary>
        /// Sends one REMOVE key-in for each criterion without checking membership; an empty list
        /// returns at once.
        /// </summary>
        public void RemoveFromSet(SetEnum id, CriteriaList list)
            {
            if (0 == list.Count) return;
            foreach (Criteria criteria in list)
                {
                Utility.SendSynchronizedKeyin(String.Format("CLASHDETECTION SET{0} REMOVE {1} \"{2}\"", id, Module1.getKeyinName(criteria), criteria.Identifier));
                }
            }

        /// <summary>
        /// Each flag is tested on its own, so one call can refresh any mix.
        /// UpdateBox(Box.SourceCriteria) updates levels, references and named groups but neither
        /// set list.
        /// </summary>
        public void UpdateBox(Box box)
            {
            if (Box.Levels == (box & Box.Levels))
                {
                m_LevelControl.Update();
                }
            if (Box.References == (box & Box.References))
                {
                m_ReferenceControl.Update();
                }
            if (Box.NamedGroups == (box & Box.NamedGroups))
                {
                m_NamedGroupControl.Update();    
                }
            if (Box.SetA == (box & Box.SetA))
                {
                m_SetControls[(UInt16) SetEnum.A].UpdateIcons();
                }
            if (Box.SetB == (box & Box.SetB))
                {
                m_SetControls[(UInt16) SetEnum.B].UpdateIcons();
                }
            }

        /// <summary>
        /// The finally blocks make base disposal run even if releasing resources throws. Passing
        /// true releases managed resources; passing false releases unmanaged ones.
        /// </summary>
        protected override sealed void Dispose(bool disposing)
            {
            if (disposing)
                {
                try 
                    {    
                    ReleaseManagedResources();
                    }
                finally
                    {
                    base.Dispose(true);
                    }
                }
            else
                {
                try 
                    {
                    ReleaseUnmanagedResources();
                    }
                finally
                    {
                    base.Dispose(false);
                    }
                }
            }
        }
    }
