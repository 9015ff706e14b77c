using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Bentley.ClashDetection;
using Bentley.DgnPlatform.Store;
using Bentley.Rules;
using Bentley.Ustn;
using Xunit;

namespace Bentley.ClashDetection.Tests
    {
    /// <summary>The engine's run (what the interference manager starts after its licence check) over a design file with
    /// a pipe and a wall that overlap, and a second wall 90 units (9 cm) away from the pipe.</summary>
    public unsafe class DetectionEngineTests : IDisposable
        {
        readonly string m_folder = Path.Combine (Path.GetTempPath (), "clash-" + Guid.NewGuid ().ToString ("N"));
        readonly DesignFileData m_file;
        readonly ModelData m_model;
        readonly ElementData m_pipe, m_wall, m_farWall;

        public DetectionEngineTests ()
            {
            Directory.CreateDirectory (m_folder);
            // The host's data folder (its rule templates folder holds no rule set here).
            Environment.SetEnvironmentVariable ("MS_DATA", m_folder);
            m_file = DesignFileData.Create (Path.Combine (m_folder, "clash.dgn"));
            m_model = m_file.Models[0];
            m_pipe = Add ("Pipes", 0, 0, 0, 10, 10, 10);
            m_wall = Add ("Walls", 5, 5, 5, 15, 15, 15);
            m_farWall = Add ("Walls", 100, 0, 0, 110, 10, 10);
            UstnNativeModule.ActiveModel = m_model;
            }

        ElementData Add (string level, params double[] range)
            {
            return m_model.AddElement (new ElementData { Type = 2, Level = m_file.Level (level), Range = range });
            }

        public void Dispose ()
            {
            UstnNativeModule.ActiveModel = null;
            m_file.Close ();
            Directory.Delete (m_folder, true);
            }

        InterferenceJob NewJob (double clearance)
            {
            InterferenceJob job = new InterferenceJob ("Pipes against walls", NativeObjects.Ptr<MSDgnFile> (m_file));
            job.ElementSetA.AddLevel ("Pipes");
            job.ElementSetB.AddLevel ("Walls");
            job.SetClearanceA (clearance, DgnModelRef.FromModel (m_model));
            return job;
            }

        [Fact]
        public void Process_FindsTheOverlapNotTheSeparateElement_AndWritesTheReport ()
            {
            InterferenceReport report = new DetectionEngine (NewJob (1)).Process ();

            InterferenceResult clash = Assert.Single (report.Interferences);
            Assert.Equal (InterferenceType.Hard, clash.Type);
            Assert.Equal (InterferenceStatus.New, clash.GetStatus ());
            Assert.Equal (m_pipe.Id.ToString (), clash.GetECInstance ()["ElementIdA"].StringValue);
            Assert.Equal (m_wall.Id.ToString (), clash.GetECInstance ()["ElementIdB"].StringValue);
            EngineStatus status;
            Assert.True (report.TryGetStatus (&status));
            Assert.Equal (EngineStatus.Success, status);

            string path = Path.Combine (m_folder, "report.xml");
            using (FileStream stream = File.Create (path))
                report.WriteToStream (stream);
            XElement written = XElement.Load (path);
            Assert.Equal ("InterferenceManagerReport", written.Name.LocalName);
            Assert.Single (written.Element ("InterferenceManagerInterferences").Elements ());

            using (FileStream stream = File.OpenRead (path))
                Assert.Single (new InterferenceReport (report.Job, stream, DgnModelRef.FromModel (m_model)).Interferences);
            }

        [Fact]
        public void StoredReport_WithAViewOfANewerVersion_StillReadsItsClashes ()
            {
            InterferenceReport report = new DetectionEngine (NewJob (1)).Process ();
            MemoryStream written = new MemoryStream ();
            report.WriteToStream (written);
            XElement xml = XElement.Load (new MemoryStream (written.ToArray ()));
            xml.Element ("Views").Element ("View").SetAttributeValue ("version", "2.0");
            MemoryStream stored = new MemoryStream ();
            xml.Save (stored);
            stored.Position = 0;

            InterferenceReport read = new InterferenceReport (report.Job, stored, DgnModelRef.FromModel (m_model));

            Assert.True (read.IsValid);
            Assert.Single (read.Interferences);
            }

        [Fact]
        public void Process_ClearanceReachesTheSeparateElement ()
            {
            InterferenceReport report = new DetectionEngine (NewJob (100)).Process ();

            Assert.Equal (2, report.Interferences.Count);
            InterferenceResult near = report.Interferences.Single (r => InterferenceType.Clearance == r.Type);
            Assert.Equal (m_farWall.Id.ToString (), near.GetECInstance ()["ElementIdB"].StringValue);
            Assert.Equal (90, near.Clearance, 6);
            }

        [Fact]
        public void Process_EmptyElementSet_FindsNothing ()
            {
            InterferenceJob job = NewJob (0);
            job.ElementSetB.Clear ();

            InterferenceReport report = new DetectionEngine (job).Process ();

            Assert.Empty (report.Interferences);
            }

        [Fact]
        public void Process_PreviousReport_KeepsTheStatusOfAClashFoundAgain ()
            {
            InterferenceJob job = NewJob (0);
            InterferenceReport first = new DetectionEngine (job).Process ();
            first.Interferences[0].SetStatus (InterferenceStatus.Accepted);

            InterferenceReport second = new DetectionEngine (job).Process (first);

            Assert.Equal (InterferenceStatus.Accepted, Assert.Single (second.Interferences).GetStatus ());
            }

        static RuleSetHandle RuleSet (string condition, params string[] thenActions)
            {
            return RuleSet ("SuppressAfterDetection", condition, thenActions);
            }

        static RuleSetHandle RuleSet (string purpose, string condition, string[] thenActions)
            {
            ECRule rule = new ECRule ("Rule", condition, thenActions);
            rule.Context.Add ("Purpose:" + purpose);
            ECRuleSet ruleSet = new ECRuleSet ("Rules", "", RuleChainingBehavior.None, new System.Collections.Generic.List<ECRule> { rule });
            return new RuleSetHandle (ruleSet.ConstructRuleSetInstance (), typeof (InterferenceRuleSubject));
            }

        [Fact]
        public void Process_SuppressRule_DropsTheClearanceClash ()
            {
            InterferenceJob job = NewJob (100);
            job.SetRuleSet (RuleSet ("this.HasClearance", "this.Suppress()"));

            DetectionEngine engine = new DetectionEngine (job);
            InterferenceReport report = engine.Process ();

            Assert.True (engine.RuleValidationSuccessful);
            Assert.Equal (InterferenceType.Hard, Assert.Single (report.Interferences).Type);
            Assert.Equal (1u, engine.InterferenceSuppressed);
            }

        [Fact]
        public void Process_SuppressBeforeDetectionRule_KeepsThePairsOutOfTheTest ()
            {
            InterferenceJob job = NewJob (100);
            job.SetRuleSet (RuleSet ("SuppressBeforeDetection", "this.MasterUnitPerMeter == 1", new[] { "this.Suppress()" }));

            Assert.Empty (new DetectionEngine (job).Process ().Interferences);
            }

        [Fact]
        public void RuleWithNoCriteria_FailsValidation ()
            {
            InterferenceJob job = NewJob (0);
            job.SetRuleSet (RuleSet ("", "this.Suppress()"));

            Assert.False (new DetectionEngine (job).RuleValidationSuccessful);
            }
        }
    }
