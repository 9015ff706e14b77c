// Stands in for Infragistics.Win.UltraWinEditors, UltraWinStatusBar and Printing (Infragistics
// WinForms suite, not served): the track bar, the status bar with its panels, and the print
// document and preview dialog, on the framework's controls.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Printing;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinEditors
{
    /// <summary>A track bar between MinValue and MaxValue.</summary>
    public class UltraTrackBar : TrackBar, ISupportInitialize
    {
        public UltraTrackBar() { TickStyle = TickStyle.None; }

        public int MinValue { get { return Minimum; } set { Minimum = value; } }
        public int MaxValue { get { return Maximum; } set { Maximum = value; } }
    }
}

namespace Infragistics.Win.UltraWinStatusBar
{
    public class UltraStatusPanel
    {
        internal ToolStripStatusLabel Label { get; } = new ToolStripStatusLabel { Spring = true, TextAlign = ContentAlignment.MiddleLeft };
        public string Key { get; set; }
        public string Text { get { return Label.Text; } set { Label.Text = value; } }
    }

    public class UltraStatusPanelsCollection : IEnumerable<UltraStatusPanel>
    {
        private readonly List<UltraStatusPanel> mPanels = new List<UltraStatusPanel>();
        private readonly StatusStrip mOwner;

        internal UltraStatusPanelsCollection(StatusStrip owner) { mOwner = owner; }

        public int Count { get { return mPanels.Count; } }
        public UltraStatusPanel this[int index] { get { return mPanels[index]; } }

        public UltraStatusPanel Add(string key)
        {
            UltraStatusPanel panel = new UltraStatusPanel { Key = key };
            mPanels.Add(panel);
            mOwner.Items.Add(panel.Label);
            return panel;
        }

        public IEnumerator<UltraStatusPanel> GetEnumerator() { return mPanels.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mPanels.GetEnumerator(); }
    }

    /// <summary>A status bar of text panels.</summary>
    public class UltraStatusBar : StatusStrip, ISupportInitialize
    {
        public UltraStatusBar() { Panels = new UltraStatusPanelsCollection(this); }
        public UltraStatusPanelsCollection Panels { get; }
        public void BeginInit() { }
        public void EndInit() { }
    }
}

namespace Infragistics.Win.Printing
{
    /// <summary>A print document whose page body is drawn by OnPrintPageBody.</summary>
    public class UltraPrintDocument : PrintDocument
    {
        protected override void OnPrintPage(PrintPageEventArgs e)
        {
            base.OnPrintPage(e);
            OnPrintPageBody(e);
        }

        protected virtual void OnPrintPageBody(PrintPageEventArgs e)
        {
        }
    }

    /// <summary>The framework's print preview dialog.</summary>
    public class UltraPrintPreviewDialog : PrintPreviewDialog
    {
    }
}
