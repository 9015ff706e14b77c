using System;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bentley.DgnPlatform.Store;
using Bentley.EC.Presentation.View;
using Bentley.ResourceManagement;
using Bentley.Ustn;
using Xunit;

namespace Bentley.ClashDetection.Tests
    {
    /// <summary>The results viewer (158) over the engine's results: a pipe and a wall that overlap, a second wall 90 units
    /// from the pipe, found with a clearance of 100 (one hard clash, one clearance clash).</summary>
    public unsafe class ResultsViewerTests : IDisposable, IMatchLifetime
        {
        readonly string m_folder = Path.Combine (Path.GetTempPath (), "clashviewer-" + Guid.NewGuid ().ToString ("N"));
        readonly DesignFileData m_file;
        readonly ModelData m_model;
        readonly InterferenceReport m_report;

        public LifetimeCollection Disposables { get; } = new LifetimeCollection ();

        public ResultsViewerTests ()
            {
            Directory.CreateDirectory (m_folder);
            Environment.SetEnvironmentVariable ("MS_DATA", m_folder);
            Environment.SetEnvironmentVariable ("_USTN_USERINTPREFS", m_folder);
            m_file = DesignFileData.Create (Path.Combine (m_folder, "clash.dgn"));
            m_model = m_file.Models[0];
            Add ("Pipes", 0, 0, 0, 10, 10, 10);
            Add ("Walls", 5, 5, 5, 15, 15, 15);
            Add ("Walls", 100, 0, 0, 110, 10, 10);
            UstnNativeModule.ActiveModel = m_model;
            InterferenceJob job = new InterferenceJob ("Pipes against walls", NativeObjects.Ptr<MSDgnFile> (m_file));
            job.ElementSetA.AddLevel ("Pipes");
            job.ElementSetB.AddLevel ("Walls");
            job.SetClearanceA (100, DgnModelRef.FromModel (m_model));
            m_report = new DetectionEngine (job).Process ();
            }

        void Add (string level, params double[] range)
            {
            m_model.AddElement (new ElementData { Type = 2, Level = m_file.Level (level), Range = range });
            }

        public void Dispose ()
            {
            Bentley.MicroStation.Session.Instance.SelectionSet.Clear ();
            UstnNativeModule.ActiveModel = null;
            m_file.Close ();
            Environment.SetEnvironmentVariable ("_USTN_USERINTPREFS", null);
            Directory.Delete (m_folder, true);
            }

        static T Find<T> (Control parent) where T : Control
            {
            foreach (Control child in parent.Controls)
                {
                T found = child as T ?? Find<T> (child);
                if (null != found)
                    return found;
                }
            return null;
            }

        [Fact]
        public void ResultsControl_ListsTheClashesOfTheReport ()
            {
            using (Form form = new Form { Text = "Clash results", Size = new Size (900, 520) })
                {
                ResultsContentControl control = new ResultsContentControl (this) { Dock = DockStyle.Fill };
                form.Controls.Add (control);
                form.Show ();

                Assert.True (control.Initialize (m_report, m_report.View.Root));
                control.SelectDefault ();
                Application.DoEvents ();

                DataGridView grid = Find<DataGridView> (control);
                Assert.Equal (2, grid.Rows.Cast<DataGridViewRow> ().Count (r => !r.IsNewRow));
                string shot = Environment.GetEnvironmentVariable ("CLASH_VIEWER_SCREENSHOT");
                if (!string.IsNullOrEmpty (shot))
                    using (Bitmap bitmap = new Bitmap (form.Width, form.Height))
                    using (Graphics graphics = Graphics.FromImage (bitmap))
                        {
                        graphics.CopyFromScreen (form.Location, Point.Empty, form.Size);
                        bitmap.Save (shot, System.Drawing.Imaging.ImageFormat.Png);
                        }
                form.Close ();
                }
            }

        [Fact]
        public void ResultsControl_Disposed_NoLongerFollowsItsGroup ()
            {
            ResultsContentControl control = new ResultsContentControl (this);
            Assert.True (control.Initialize (m_report, m_report.View.Root));
            control.Dispose ();

            Assert.NotNull (m_report.View.Root.CreateChildGroup ());
            }

        [Fact]
        public void ResultsControl_WithoutAGroup_IsDisabled ()
            {
            using (ResultsContentControl control = new ResultsContentControl (this))
                {
                Assert.False (control.Initialize (m_report, null));
                Assert.False (control.Enabled);
                }
            }

        [Fact]
        public void Report_StatusSummary_IsTheRunsStatus ()
            {
            string summary;
            Assert.True (m_report.TryGetStatusSummary (out summary));
            Assert.Equal (Utility.GetLocalizedString ("EngineStatus_Success"), summary);
            }

        [Fact]
        public void ResultContentGroup_SavedLayoutOpensAgain_WithoutTheMarkupsColumn ()
            {
            ContentGroup created = InterferenceSchemaHelper.CreateResultContentGroup (SystemFonts.DefaultFont, m_report.Interferences[0].GetECInstance ());
            created.FieldDisplayInfos.Add (new FieldDisplayInfo { Name = "Markups" });
            InterferenceSchemaHelper.InitializeResultContentGroup (created);
            Assert.DoesNotContain (created.FieldDisplayInfos, f => "Markups" == f.Name);

            Assert.Null (InterferenceSchemaHelper.OpenResultContentGroup ());
            InterferenceSchemaHelper.SaveResultContentGroup (created);
            ContentGroup opened = InterferenceSchemaHelper.OpenResultContentGroup ();
            Assert.Equal (created.FieldDisplayInfos.Select (f => f.Name), opened.FieldDisplayInfos.Select (f => f.Name));
            }

        [Fact]
        public void Results_GoToTheSelectionSetAndANamedGroup ()
            {
            InterferenceResult[] results = m_report.Interferences.ToArray ();

            Assert.True (InterferenceViewer.AddResultsToSelectionSet (results));
            Assert.Equal (3, Bentley.MicroStation.Session.Instance.SelectionSet.Count);
            Assert.True (InterferenceViewer.AddResultsToNamedGroup (results, "Clashes"));
            Assert.Equal (3, m_file.Entry ("NamedGroup", "Clashes")["Members"].Split (' ').Length);
            Assert.False (InterferenceViewer.AddResultsToNamedGroup (new InterferenceResult[0], "Empty"));
            }

        [Fact]
        public void CreateMarkup_RefusedByTheHostsFeatureGate ()
            {
            Assert.False (MarkupCreator.CreateMarkup (m_report.Interferences[0], null, m_report.Job, null));
            Assert.Single (m_file.Models);
            }
        }
    }
