using System;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Bentley.DgnPlatformNET;
using Bentley.MstnPlatformNET.Ribbon.Models;
using Xunit;

namespace Bentley.RibbonView.Tests
    {
    /// <summary>
    /// The ribbon validation (RIBBON VALIDATE): the tabs of each workflow's tab collection are read from the ribbon
    /// definitions and their key tips checked; the report goes through the style sheet that a configuration variable
    /// names. The view models and the ribbon control stand on WPF types, which Mono lacks, so the key-in itself (which
    /// reaches the validator through the ribbon control) is not run here.
    /// </summary>
    public class RibbonValidatorTests : IDisposable
        {
        readonly string m_dir = Path.Combine (Path.GetTempPath (), "RibbonValidatorTests" + Guid.NewGuid ().ToString ("N"));

        public RibbonValidatorTests () { Directory.CreateDirectory (m_dir); }
        public void Dispose () { Directory.Delete (m_dir, true); }

        static RibbonDefinitionsCache DefinitionsWithTabs ()
            {
            var cache = new RibbonDefinitionsCache ();
            var tabs = new RibbonTabCollectionDefinition ("Drawing");
            tabs.Tabs.Add (new RibbonTabReference ("Home") { AccessText = "H" });
            tabs.Tabs.Add (new RibbonTabReference ("Help") { AccessText = "H" });
            tabs.Tabs.Add (new RibbonTabReference ("View"));
            tabs.Tabs.Add (new RibbonTabReference ("Annotate") { AccessText = "N" });
            cache.TabCollectionDefinitions[tabs.Name] = tabs;
            return cache;
            }

        [Fact]
        public void Tabs_of_a_workflow_are_read_from_the_definitions_and_their_key_tips_checked ()
            {
            // A style sheet that copies the validation XML, so the report can be read back.
            string xsl = Path.Combine (m_dir, "copy.xsl");
            File.WriteAllText (xsl, "<xsl:stylesheet version='1.0' xmlns:xsl='http://www.w3.org/1999/XSL/Transform'><xsl:template match='/'><xsl:copy-of select='/'/></xsl:template></xsl:stylesheet>");
            ConfigurationManager.DefineVariable ("MS_RIBBONVALIDATION_STYLESHEET", xsl);
            string report = Path.Combine (m_dir, "report.html");

            RibbonValidator.CreateValidator (report, DefinitionsWithTabs ()).DoKeyTipValidation ();

            XElement collection = XDocument.Load (report).Descendants ("TabCollection").Single ();
            Assert.Equal ("Drawing", (string)collection.Attribute ("Name"));
            Assert.Equal (new[] { "Home", "Help", "View", "Annotate" }, collection.Elements ("Tab").Select (t => (string)t.Attribute ("Name")));
            var issues = collection.Descendants ("Issue").ToList ();
            Assert.Equal (new[] { "DuplicateKeyTip", "EmptyKeyTip" }, issues.Select (i => (string)i.Attribute ("Type")).OrderBy (t => t));
            Assert.Equal ("View", (string)issues.Single (i => (string)i.Attribute ("Type") == "EmptyKeyTip").Attribute ("Item"));
            Assert.Equal ("H", (string)issues.Single (i => (string)i.Attribute ("Type") == "DuplicateKeyTip").Element ("KeyTip"));
            }

        [Fact]
        public void Without_definitions_or_a_style_sheet_no_report_is_made ()
            {
            Assert.Null (RibbonValidator.CreateValidator ("report.html", null));

            ConfigurationManager.DefineVariable ("MS_RIBBONVALIDATION_STYLESHEET", Path.Combine (m_dir, "missing.xsl"));
            string report = Path.Combine (m_dir, "report.html");
            RibbonValidator.CreateValidator (report, DefinitionsWithTabs ()).DoKeyTipValidation ();

            Assert.False (File.Exists (report));
            }
        }
    }
