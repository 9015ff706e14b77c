/*
 * An options dialog that loads the machining options from a settings file, shows them in a
 * property grid and saves them when OK is pressed. Stored values are matched to properties by name
 * and converted to each property's type. A property with no stored value keeps its default.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using TALLENEX.Shared.Utility;

namespace TALLENEX.Applications.StruWalker.Controls.Forms
{
    /// <summary>
    /// Edits the machining options shared by the review applications, kept in
    /// BIMReviewOptions.xml in the common application data folder: the scribe and notch tool
    /// sizes and clearances, and the machine's mitre cut angle range. OK saves them.
    /// </summary>
    public class StruWalkerOptionsForm : Form
    {
        /// <summary>
        /// The options, as the property grid shows them.
        /// </summary>
        public class MachiningOptions
        {
            /// <summary>
            /// The Category and Description attributes are what the property grid uses to group
            /// each property and to show its help text.
            /// </summary>
            [Category("Scribing"), Description("Closest a scribe may come to a hole.")]
            public double MinimumHoleDistance { get; set; } = 5;
            [Category("Scribing"), Description("Closest a scribe may come to an edge.")]
            public double MinimumEdgeDistance { get; set; } = 5;
            [Category("Scribing"), Description("Draw scribes as dashed lines.")]
            public bool UseDashedScribeLines { get; set; }
            [Category("Notching tool"), Description("Diameter of the notching tool.")]
            public double ToolDiameter { get; set; } = 68;
            [Category("Notching tool"), Description("Clearance kept round the tool.")]
            public double ToolSafetyMargin { get; set; } = 3;
            [Category("Notching tool"), Description("Radius given to notch corners that have none.")]
            public double DefaultNotchRoundingRadius { get; set; }
            [Category("Notching tool"), Description("Drill a hole at each notch rounding radius.")]
            public bool DrillHolesAtNotchRoundingRadius { get; set; }
            [Category("Saw"), Description("Smallest mitre angle the saw cuts (degrees).")]
            public double MachineMitreMinCutAngle { get; set; } = 0;
            [Category("Saw"), Description("Largest mitre angle the saw cuts (degrees).")]
            public double MachineMitreMaxCutAngle { get; set; } = 80;
        }

        /// <summary>
        /// Created once in the constructor; Save writes back to the same file that was read.
        /// </summary>
        private readonly SettingsFile mSettings;
        private readonly MachiningOptions mOptions = new MachiningOptions();

        public StruWalkerOptionsForm()
        {
            Text = "Options";
            Size = new System.Drawing.Size(420, 460);
            StartPosition = FormStartPosition.CenterParent;

            // A fixed subfolder of the common application data folder, so the file is shared by
            // every user of the machine.
            string folder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData), "BrivoRix Ltd\\BIMReview\\");
            mSettings = new SettingsFile(Path.Combine(folder, "BIMReviewOptions.xml"));
            // If reading fails, every option keeps its default.
            if (mSettings.Read())
            {
                foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(mOptions))
                {
                    if (mSettings.Contains(property.Name))
                        property.SetValue(mOptions, Convert.ChangeType(mSettings[property.Name], property.PropertyType));
                }
            }

            PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = mOptions };
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, FlowDirection = FlowDirection.RightToLeft, Height = 36 };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            // Save runs in the Click handler before the OK DialogResult closes the form; a failed
            // write shows a warning, but the form still closes with OK.
            ok.Click += (sender, e) => Save();
            // The panel flows right to left, so Cancel, added first, sits rightmost with OK to its
            // left.
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // The fill grid is added before the bottom panel so the panel is docked first and the
            // grid takes the remaining space.
            Controls.Add(grid);
            Controls.Add(buttons);
            // Enter acts as OK and saves; Escape closes without saving.
            AcceptButton = ok;
            CancelButton = cancel;
        }

        /// <summary>
        /// Every property is written, changed or not, so the file ends up with the full set of
        /// options.
        /// </summary>
        private void Save()
        {
            foreach (PropertyDescriptor property in TypeDescriptor.GetProperties(mOptions))
                mSettings[property.Name] = property.GetValue(mOptions);
            if (!mSettings.Write())
                MessageBox.Show(this, "The options could not be saved to " + mSettings.FileName, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }
    }
}
