using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace Bentley.RSS.Common
{
    /// <summary>
    /// The settings of the news reader: which feeds are subscribed (the subscribed feeds, then the other feeds of the
    /// manifest seed, each with a check box), and whether the reader opens with the first design file. Update stores
    /// them (the subscribed feeds file, the settings provider) and tells the host; Close tells the host to close.
    /// </summary>
    public class RssSettingsControls : UserControl
    {
        private SubscribedRSSFeeds m_feeds;

        private CheckedListBox feedList;
        private CheckBox openOnLoad;
        private Button updateButton;
        private Button closeButton;

        /// <summary>Raised by the close button.</summary>
        public event EventHandler CloseButtonClicked;

        /// <summary>Raised by the update button, once the settings are stored.</summary>
        public event EventHandler UpateButtonClicked;

        public RssSettingsControls()
        {
            InitializeComponent();
        }

        /// <summary>Sets the folders of the feeds file and the seed files, then fills the controls.</summary>
        public void Initialize(string rssFeedFilePath, string rssSeedFilePath)
        {
            Utilities.SetPaths(rssFeedFilePath, rssSeedFilePath);
            Initialize();
        }

        /// <summary>Fills the controls from the subscribed feeds, the manifest seed and the settings provider.</summary>
        public void Initialize()
        {
            m_feeds = Utilities.DeserializeSubscribedFeeds();
            feedList.Items.Clear();
            foreach (Outline outline in m_feeds.Outlines)
            {
                feedList.Items.Add(outline, true);
            }

            RSSManifestSeed seed = Utilities.DeserializeRssManifestSeed();
            if (null != seed && null != seed.Outlines)
            {
                AddSeedOutlines(seed.Outlines);
            }

            openOnLoad.Enabled = null != Utilities.SettingsProvider;
            openOnLoad.Checked = openOnLoad.Enabled && Utilities.SettingsProvider.OpenReaderOnLoad;
        }

        private void AddSeedOutlines(List<Outline> outlines)
        {
            foreach (Outline outline in outlines)
            {
                if (!string.IsNullOrEmpty(outline.XmlUrl) && !m_feeds.Outlines.Contains(outline))
                {
                    feedList.Items.Add(outline, false);
                }
                if (null != outline.Outlines)
                {
                    AddSeedOutlines(outline.Outlines);
                }
            }
        }

        private void UpdateButton_Click(object sender, EventArgs e)
        {
            List<Outline> subscribed = new List<Outline>();
            foreach (Outline outline in feedList.CheckedItems)
            {
                subscribed.Add(outline);
            }
            m_feeds.Outlines = subscribed;
            Utilities.SerializeToXML(m_feeds);

            if (null != Utilities.SettingsProvider)
            {
                Utilities.SettingsProvider.OpenReaderOnLoad = openOnLoad.Checked;
            }

            EventHandler handler = UpateButtonClicked;
            if (null != handler)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void CloseButton_Click(object sender, EventArgs e)
        {
            EventHandler handler = CloseButtonClicked;
            if (null != handler)
            {
                handler(this, EventArgs.Empty);
            }
        }

        private void InitializeComponent()
        {
            this.feedList = new CheckedListBox();
            this.openOnLoad = new CheckBox();
            this.updateButton = new Button();
            this.closeButton = new Button();
            Label feedsLabel = new Label();
            FlowLayoutPanel buttons = new FlowLayoutPanel();
            this.SuspendLayout();

            feedsLabel.Text = "Subscribed feeds:";
            feedsLabel.Dock = DockStyle.Top;
            feedsLabel.Padding = new Padding(4, 6, 4, 0);
            feedsLabel.Height = 24;

            this.feedList.Name = "feedList";
            this.feedList.Dock = DockStyle.Fill;
            this.feedList.CheckOnClick = true;
            this.feedList.DisplayMember = "Text";
            this.feedList.IntegralHeight = false;

            this.openOnLoad.Name = "openOnLoad";
            this.openOnLoad.Text = "Open the news reader when the first design file opens";
            this.openOnLoad.Dock = DockStyle.Bottom;
            this.openOnLoad.Padding = new Padding(4, 0, 0, 0);
            this.openOnLoad.Height = 28;

            this.updateButton.Name = "updateButton";
            this.updateButton.Text = "Update";
            this.updateButton.Click += new EventHandler(UpdateButton_Click);

            this.closeButton.Name = "closeButton";
            this.closeButton.Text = "Close";
            this.closeButton.Click += new EventHandler(CloseButton_Click);

            buttons.FlowDirection = FlowDirection.RightToLeft;
            buttons.Dock = DockStyle.Bottom;
            buttons.Height = 34;
            buttons.Controls.Add(this.closeButton);
            buttons.Controls.Add(this.updateButton);

            this.Controls.Add(this.feedList);
            this.Controls.Add(feedsLabel);
            this.Controls.Add(this.openOnLoad);
            this.Controls.Add(buttons);
            this.Name = "RssSettingsControls";
            this.Size = new Size(420, 360);
            this.ResumeLayout(false);
        }
    }
}
