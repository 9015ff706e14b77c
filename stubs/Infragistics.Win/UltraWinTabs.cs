// Stands in for Infragistics.Win.UltraWinTabControl and UltraWinTabs (Infragistics WinForms suite,
// not served): a tab control whose pages are panels and whose tabs are drawn as a row of buttons.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Linq;
using System.Windows.Forms;

namespace Infragistics.Win.UltraWinTabs
{
    public enum TabStyle { Default, Flat, PropertyPage, Wizard, Excel, StateButtons, Office2003, VisualStudio, VisualStudio2005, Office2007Ribbon, WindowsVista, Office2007, Office2010 }
}

namespace Infragistics.Win.UltraWinTabControl
{
    public enum UltraTabControlStyle { Default, Flat, PropertyPage, Wizard, Excel, StateButtons, Office2003, VisualStudio, VisualStudio2005, Office2007Ribbon, WindowsVista, Office2007, Office2010, Office2007Ribbon2, NotePage }

    public delegate void SelectedTabChangedEventHandler(object sender, SelectedTabChangedEventArgs e);

    public class SelectedTabChangedEventArgs : EventArgs
    {
        public SelectedTabChangedEventArgs(UltraTab previousTab, UltraTab tab) { PreviousSelectedTab = previousTab; Tab = tab; }
        public UltraTab PreviousSelectedTab { get; }
        public UltraTab Tab { get; }
    }

    /// <summary>The page of one tab.</summary>
    public class UltraTabPageControl : Panel
    {
        public UltraTabPageControl() { Dock = DockStyle.Fill; Visible = false; }
    }

    /// <summary>Controls shown on every page; the stand-in shows it under the active page.</summary>
    public class UltraTabSharedControlsPage : UltraTabPageControl
    {
    }

    public class UltraTab
    {
        public string Key { get; set; }
        public string Text { get; set; }
        public UltraTabPageControl TabPage { get; set; }
        public string ForceApplyResources { get; set; }
        public int Index { get; internal set; }
    }

    public class UltraTabsCollection : IEnumerable<UltraTab>
    {
        private readonly List<UltraTab> mTabs = new List<UltraTab>();

        internal event EventHandler Changed;

        public int Count { get { return mTabs.Count; } }
        public UltraTab this[int index] { get { return mTabs[index]; } }
        public UltraTab this[string key] { get { return mTabs.First(t => t.Key == key); } }

        public void AddRange(UltraTab[] tabs)
        {
            foreach (UltraTab tab in tabs)
            {
                tab.Index = mTabs.Count;
                mTabs.Add(tab);
            }

            Changed?.Invoke(this, EventArgs.Empty);
        }

        public IEnumerator<UltraTab> GetEnumerator() { return mTabs.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return mTabs.GetEnumerator(); }
    }

    /// <summary>Shows the page of the selected tab; a strip of buttons at the top selects tabs.</summary>
    public class UltraTabControl : Panel, ISupportInitialize
    {
        private readonly FlowLayoutPanel mStrip = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 26 };
        private UltraTab mSelectedTab;

        public UltraTabControl()
        {
            Tabs.Changed += (s, e) => BuildStrip();
            Controls.Add(mStrip);
        }

        public UltraTabsCollection Tabs { get; } = new UltraTabsCollection();
        public UltraTabSharedControlsPage SharedControlsPage { get; set; }
        /// <summary>
        /// Style and TabsPerRow are stored but ignored; the tabs always show as one flowing row of
        /// flat buttons.
        /// </summary>
        public UltraTabControlStyle Style { get; set; }
        public int TabsPerRow { get; set; }

        public event SelectedTabChangedEventHandler SelectedTabChanged;

        public UltraTab ActiveTab { get { return SelectedTab; } set { SelectedTab = value; } }

        public UltraTab SelectedTab
        {
            get { return mSelectedTab; }
            set
            {
                if (value == mSelectedTab)
                {
                    return;
                }

                UltraTab previous = mSelectedTab;
                mSelectedTab = value;
                foreach (UltraTab tab in Tabs)
                {
                    if (tab.TabPage != null)
                    {
                        tab.TabPage.Visible = tab == value;
                    }
                }

                if (value != null && value.TabPage != null)
                {
                    value.TabPage.BringToFront();
                }

                foreach (Button button in mStrip.Controls)
                {
                    button.Font = new Font(button.Font, button.Tag == value ? FontStyle.Bold : FontStyle.Regular);
                }

                SelectedTabChanged?.Invoke(this, new SelectedTabChangedEventArgs(previous, value));
            }
        }

        private void BuildStrip()
        {
            // Buttons take the tab text only when the strip is rebuilt, so a Text changed later
            // shows only after more tabs are added or EndInit runs, unlike Infragistics, which
            // redraws the tab.
            mStrip.Controls.Clear();
            foreach (UltraTab tab in Tabs)
            {
                UltraTab target = tab;
                Button button = new Button { Text = string.IsNullOrEmpty(tab.Text) ? tab.Key : tab.Text, Tag = tab, AutoSize = true, FlatStyle = FlatStyle.Flat };
                button.Click += (s, e) => SelectedTab = target;
                mStrip.Controls.Add(button);
            }
        }

        public void BeginInit() { }

        /// <summary>Selects the first tab.</summary>
        public void EndInit()
        {
            BuildStrip();
            if (SharedControlsPage != null)
            {
                // The shared page is hidden here, so its controls appear on no tab, whereas
                // Infragistics shows them on every tab.
                SharedControlsPage.Visible = false;
            }

            if (mSelectedTab == null && Tabs.Count > 0)
            {
                SelectedTab = Tabs[0];
            }
        }
    }
}
