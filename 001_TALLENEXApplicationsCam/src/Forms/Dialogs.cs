/*
 * Defines the interface a hosting shell uses to reach the CAM window, plus the WinForms dialogs
 * the viewer opens: a property grid editor, an array copy prompt, and a batch conversion window
 * with its log viewer. PropertiesForm and ArrayCopyForm share OkCancel, which wires their buttons
 * so ShowDialog returns OK or Cancel, and callers read CreateHole, the counts or the spacings once
 * the dialog closes. BatchProcessForm builds a BatchProcessor from its inputs and wraps each
 * logged message in a font tag coloured by level. It joins the messages with "<br/>", and
 * BatchResultsForm splits that string back into coloured plain lines.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using TALLENEX.Applications.Cam.BatchProcessing;
using TALLENEX.Applications.Cam.Controls;

namespace TALLENEX.Applications.Cam.Forms
{
    /// <summary>
    /// What the CAM window offers a shell that hosts it.
    /// </summary>
    public interface ICamViewerInterface
    {
        void LoadCamFile(string filename);
        bool ViewOnlyMode { get; set; }
        bool HasCamFileLoaded { get; }
    }

    /// <summary>
    /// A new hole as the add hole dialog edits it: the hole, and the pitches of the holes repeated
    /// from it along X and Y (Y centred on the clicked point when CentreY is set).
    /// </summary>
    public class CreateHoleView : HoleView
    {
        /// <summary>
        /// Passes every type and geometry value of the given hole to the base constructor, then
        /// copies units and imperial precision, so the dialog edits a newly built object; both
        /// pitch lists start empty and CentreY starts false.
        /// </summary>
        public CreateHoleView(CamControl camControl, HoleView hole)
            : base(hole.ParentPiece, hole.Face, hole.HoleType, hole.Diameter, hole.Position, hole.SlotLength, hole.SlotHeight, hole.SlotAngleRadians,
                   hole.Depth, hole.HeadDiameter, hole.CountersunkBored)
        {
            CamControl = camControl;
            Units = hole.Units;
            ImperialPrecision = hole.ImperialPrecision;
        }

        /// <summary>
        /// Browsable(false) keeps the control reference out of the property grid's rows.
        /// </summary>
        [Browsable(false)]
        public CamControl CamControl { get; private set; }

        [DisplayName("Hole centres in X"), Category("Pitches"), Description("Hole pitches along the piece, e.g. 3@70 2@100.")]
        [BlindHole(true), StandardRoundHole(true), StandardSquareHole(true), CountersunkHole(true), SlotSquare(true), SlotRound(true)]
        public PitchList HoleCentresInX { get; set; } = new PitchList();

        [DisplayName("Hole centres in Y"), Category("Pitches"), Description("Hole pitches across the face, e.g. 2@80.")]
        [BlindHole(true), StandardRoundHole(true), StandardSquareHole(true), CountersunkHole(true), SlotSquare(true), SlotRound(true)]
        public PitchList HoleCentresInY { get; set; } = new PitchList();

        [Category("Pitches"), Description("Centre the Y pitches on the clicked point.")]
        [BlindHole(true), StandardRoundHole(true), StandardSquareHole(true), CountersunkHole(true), SlotSquare(true), SlotRound(true)]
        public bool CentreY { get; set; }
    }

    /// <summary>
    /// Edits an object (a hole, a scribe text, scribe group data) in a property grid; OK accepts.
    /// </summary>
    public class PropertiesForm : Form
    {
        /// <summary>
        /// The grid edits selectedObject in place as the user types; Cancel only closes with
        /// DialogResult.Cancel and reverts nothing.
        /// </summary>
        public PropertiesForm(CamControl camControl, object selectedObject)
        {
            Text = "Properties";
            Size = new Size(380, 460);
            StartPosition = FormStartPosition.CenterParent;
            PropertyGrid grid = new PropertyGrid { Dock = DockStyle.Fill, SelectedObject = selectedObject, ToolbarVisible = false };
            // The Fill grid is added before the bottom-docked button strip, so the strip, later in
            // the collection, takes its strip first and the grid fills what remains; reversing the
            // order would let the grid cover the buttons.
            Controls.Add(grid);
            Controls.Add(OkCancel(this));
            // Null when the edited object is not a CreateHoleView.
            CreateHole = selectedObject as CreateHoleView;
        }

        /// <summary>The new hole being edited, when the object is one.</summary>
        public CreateHoleView CreateHole { get; private set; }

        /// <summary>
        /// Shared by the dialogs here: the strip flows right to left, so Cancel, added first, sits
        /// at the right edge with OK to its left.
        /// </summary>
        internal static Control OkCancel(Form form)
        {
            FlowLayoutPanel buttons = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button cancel = new Button { Text = "Cancel", DialogResult = DialogResult.Cancel };
            Button ok = new Button { Text = "OK", DialogResult = DialogResult.OK };
            buttons.Controls.Add(cancel);
            buttons.Controls.Add(ok);
            // AcceptButton and CancelButton make Enter and Escape press these buttons, and each
            // button's DialogResult closes a modal form with that result.
            form.AcceptButton = ok;
            form.CancelButton = cancel;
            return buttons;
        }
    }

    /// <summary>
    /// Asks for the rows and columns the selected holes are copied into, and their spacing.
    /// </summary>
    public class ArrayCopyForm : Form
    {
        /// <summary>
        /// Rows and columns range from 1 to 1000 and default to 1 row by 2 columns.
        /// </summary>
        private readonly NumericUpDown mRows = new NumericUpDown { Minimum = 1, Maximum = 1000, Value = 1 };
        private readonly NumericUpDown mColumns = new NumericUpDown { Minimum = 1, Maximum = 1000, Value = 2 };
        /// <summary>
        /// Spacings accept values from -100000 to 100000 with one decimal place.
        /// </summary>
        private readonly NumericUpDown mRowSpacing = new NumericUpDown { Minimum = -100000, Maximum = 100000, DecimalPlaces = 1, Value = 100 };
        private readonly NumericUpDown mColumnSpacing = new NumericUpDown { Minimum = -100000, Maximum = 100000, DecimalPlaces = 1, Value = 100 };

        public ArrayCopyForm(CamControl camControl)
        {
            Text = "Array copy";
            Size = new Size(300, 220);
            StartPosition = FormStartPosition.CenterParent;
            TableLayoutPanel table = new TableLayoutPanel { Dock = DockStyle.Fill, ColumnCount = 2 };
            // Each tuple adds a label then its control; with two columns the table puts each pair
            // on one row.
            foreach (Tuple<string, Control> row in new[] { Tuple.Create("Rows", (Control)mRows), Tuple.Create("Columns", (Control)mColumns), Tuple.Create("Row spacing", (Control)mRowSpacing), Tuple.Create("Column spacing", (Control)mColumnSpacing) })
            {
                table.Controls.Add(new Label { Text = row.Item1, AutoSize = true });
                table.Controls.Add(row.Item2);
            }
            Controls.Add(table);
            Controls.Add(PropertiesForm.OkCancel(this));
        }

        /// <summary>
        /// Counts are returned as the decimals NumericUpDown holds, while spacings are cast to
        /// double.
        /// </summary>
        public decimal NumRows { get { return mRows.Value; } }
        public decimal NumColumns { get { return mColumns.Value; } }
        public double RowSpacing { get { return (double)mRowSpacing.Value; } }
        public double ColumnSpacing { get { return (double)mColumnSpacing.Value; } }
    }

    /// <summary>
    /// Shows the log of a batch run: a line per message, errors and warnings in colour.
    /// </summary>
    public class BatchResultsForm : Form
    {
        private readonly RichTextBox mText = new RichTextBox { Dock = DockStyle.Fill, ReadOnly = true, BackColor = SystemColors.Window };

        public BatchResultsForm()
        {
            Size = new Size(640, 420);
            StartPosition = FormStartPosition.CenterParent;
            Controls.Add(mText);
            Button close = new Button { Text = "Close", Dock = DockStyle.Bottom, DialogResult = DialogResult.OK };
            Controls.Add(close);
            AcceptButton = close;
        }

        /// <summary>
        /// Shows the HTML fragment the batch run built: "&lt;br/&gt;" ends a line, red text is an
        /// error and maroon a warning.
        /// </summary>
        public void SetTextBoxText(string html)
        {
            mText.Clear();
            // The pattern matches "<br>", "<br/>" and "<br />" in any case; null input becomes an
            // empty string, which splits into one empty line.
            foreach (string line in Regex.Split(html ?? string.Empty, "<br\\s*/?>", RegexOptions.IgnoreCase))
            {
                // Setting SelectionColor before AppendText colours the appended text; the quoted
                // names are the ones BatchProcessForm.Run writes into its font tags, and any other
                // line gets the default text colour.
                mText.SelectionColor = line.Contains("\"Red\"") ? Color.Red : line.Contains("\"Maroon\"") ? Color.Maroon : SystemColors.WindowText;
                // Tags are stripped before entities are decoded, so '<font color="Red">a &amp;
                // b</font>' shows as "a & b"; decoding first would turn escaped angle brackets
                // into text that the strip then removes.
                mText.AppendText(System.Net.WebUtility.HtmlDecode(Regex.Replace(line, "<[^>]+>", string.Empty)) + Environment.NewLine);
            }
        }
    }

    /// <summary>
    /// Converts CAM and DSTV files in one go: the files, the output type and folder are chosen,
    /// and Run processes them, showing the log.
    /// </summary>
    public class BatchProcessForm : Form
    {
        private readonly ListBox mFiles = new ListBox { Dock = DockStyle.Fill, HorizontalScrollbar = true };
        private readonly ComboBox mType = new ComboBox { DropDownStyle = ComboBoxStyle.DropDownList, Width = 160 };
        private readonly TextBox mFolder = new TextBox { Width = 260 };
        private readonly TextBox mPrefix = new TextBox { Width = 80 };
        private readonly List<string> mLog = new List<string>();

        public BatchProcessForm()
        {
            Text = "Batch process";
            Size = new Size(560, 420);
            StartPosition = FormStartPosition.CenterParent;
            // The items are the enum values themselves, so Run can cast SelectedItem straight
            // back; index 0 selects MatchInputFile.
            mType.Items.AddRange(new object[] { BatchProcessor.FileOutputType.MatchInputFile, BatchProcessor.FileOutputType.CAM, BatchProcessor.FileOutputType.DSTV });
            mType.SelectedIndex = 0;

            FlowLayoutPanel top = new FlowLayoutPanel { Dock = DockStyle.Top, Height = 64 };
            Button add = new Button { Text = "Add files..." };
            // Chosen files are appended to the list without checking for files already in it.
            add.Click += (sender, e) =>
            {
                using (OpenFileDialog dialog = new OpenFileDialog { Multiselect = true, Filter = CamViewerStrings.LoadCamFilter })
                {
                    if (dialog.ShowDialog(this) == DialogResult.OK)
                        mFiles.Items.AddRange(dialog.FileNames);
                }
            };
            top.Controls.AddRange(new Control[] { add, new Label { Text = "Output", AutoSize = true }, mType, new Label { Text = "Folder", AutoSize = true }, mFolder, new Label { Text = "Prefix", AutoSize = true }, mPrefix });

            FlowLayoutPanel bottom = new FlowLayoutPanel { Dock = DockStyle.Bottom, Height = 36, FlowDirection = FlowDirection.RightToLeft };
            Button close = new Button { Text = "Close", DialogResult = DialogResult.Cancel };
            Button run = new Button { Text = "Run" };
            // Run has no DialogResult, so the form stays open after a run; only Close ends the
            // dialog.
            run.Click += (sender, e) => Run();
            bottom.Controls.Add(close);
            bottom.Controls.Add(run);
            // The Fill list is added first so the top and bottom panels dock before it and the
            // list takes the space between them.
            Controls.Add(mFiles);
            Controls.Add(top);
            Controls.Add(bottom);
        }

        private void Run()
        {
            // With no files the method returns without showing any log.
            List<string> files = mFiles.Items.Cast<string>().ToList();
            if (files.Count == 0)
                return;
            // Folder and prefix are passed exactly as typed, including empty strings.
            BatchProcessor processor = new BatchProcessor
            {
                OutputFileType = (BatchProcessor.FileOutputType)mType.SelectedItem,
                OutputPath = mFolder.Text,
                OutputFilenamePrefix = mPrefix.Text
            };
            // Cleared on each run so the results window shows only this run's messages.
            mLog.Clear();
            // A new processor is made on each run, so this handler is attached once per run;
            // errors and warnings get the font tags BatchResultsForm colours red and maroon.
            processor.MessageLogged += (sender, e) => mLog.Add(e.LogLevel == BatchProcessor.LogLevel.Error ? "<font color=\"Red\">" + e.Message + "</font>"
                : e.LogLevel == BatchProcessor.LogLevel.Warning ? "<font color=\"Maroon\">" + e.Message + "</font>" : e.Message);
            try
            {
                // The second list holds one null for each file, keeping both lists the same
                // length.
                processor.ProcessFiles(files, files.Select(f => (string)null).ToList());
            }
            catch (Exception ex)
            {
                // An exception is logged as an error after any messages already collected, so the
                // partial log is still shown.
                mLog.Add("<font color=\"Red\">" + ex.Message + "</font>");
            }
            using (BatchResultsForm results = new BatchResultsForm { Text = Text })
            {
                // Joined with "<br/>", the separator SetTextBoxText splits on.
                results.SetTextBoxText(string.Join("<br/>", mLog));
                results.ShowDialog(this);
            }
        }
    }
}
