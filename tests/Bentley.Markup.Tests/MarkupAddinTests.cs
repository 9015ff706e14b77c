using System;
using System.IO;
using Bentley.DgnPlatform.Store;
using Bentley.Markup;
using Bentley.MicroStation;
using Xunit;

namespace Bentley.Markup.Tests
    {
    /// <summary>Markups of a design file (the example's "Review 1"): their data and comments, kept on the markup's model.</summary>
    public class MarkupAddinTests : IDisposable
        {
        readonly string m_file = Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".dgn");

        public MarkupAddinTests ()
            {
            File.Copy (Path.Combine (Path.GetDirectoryName (typeof (MarkupAddinTests).Assembly.Location), "markup.dgn"), m_file);
            }

        public void Dispose ()
            {
            Session.Instance.CloseDesignFile ();
            DesignFileData.Open (m_file).Close ();
            File.Delete (m_file);
            }

        static string ErrorsOf (Action action)
            {
            TextWriter error = Console.Error;
            StringWriter output = new StringWriter ();
            Console.SetError (output);
            try
                {
                action ();
                }
            finally
                {
                Console.SetError (error);
                }
            return output.ToString ();
            }

        [Fact]
        public void DataSetOnAMarkupIsSavedWithItsAuditTrail ()
            {
            MarkupData data = new MarkupData ();
            data.Status = "Closed";
            data.AssignedTo = "alice";
            Assert.Equal (SetDataStatus.Success, MarkupAddin.SetMarkupData (m_file, "Review 1", data));

            DesignFileData.Open (m_file).Close ();     // read back from disk
            MarkupData stored = MarkupAddin.GetMarkupData (m_file, "Review 1");
            Assert.Equal ("Closed", stored.Status);
            Assert.Equal ("alice", stored.AssignedTo);
            Assert.Equal ("Medium", stored.Priority);
            Assert.Equal ("Check the line", stored.Description);
            Assert.Equal (2, MarkupAddin.GetAuditComments (m_file, "Review 1").Count);
            Assert.Equal ("Status changed from \"Open\" to \"Closed\"", MarkupAddin.GetAuditComments (m_file, "Review 1")[0]["Comment"].StringValue);
            }

        [Fact]
        public void UnknownMarkupReadOnlyFileAndUnlistedValueAreRefused ()
            {
            MarkupData data = new MarkupData ();
            data.Description = "x";
            Assert.Equal (SetDataStatus.InvalidUrl, MarkupAddin.SetMarkupData (m_file, "Review 9", data));
            Assert.Null (MarkupAddin.GetMarkupData (m_file, "Review 9"));

            Session.Instance.OpenDesignFile (m_file);
            Assert.Contains ("Not a value of Status: Bogus", ErrorsOf (() => MarkupAddin.CmdStatus ("\"Review 1\" Bogus")));
            Assert.Equal ("Open", MarkupAddin.GetMarkupData (null, "Review 1").Status);

            DesignFileData.Open (m_file).ReadOnly = true;
            Assert.Equal (SetDataStatus.ReadOnly, MarkupAddin.SetMarkupData (m_file, "Review 1", data));
            Assert.Contains ("The file is read-only", ErrorsOf (() => MarkupAddin.CmdStatus ("\"Review 1\" Closed")));
            }

        [Fact]
        public void KeyinsSetStatusAndAddAUserComment ()
            {
            Session.Instance.OpenDesignFile (m_file);
            MarkupAddin.CmdStatus ("\"Review 1\" closed");
            MarkupAddin.CmdComment ("\"Review 1\" \"Looks fine\"");
            MarkupAddin.CmdComment ("\"Review 1\"");        // a comment needs the markup and the text

            Assert.Equal ("Closed", MarkupAddin.GetMarkupData (null, "Review 1").Status);
            Bentley.ECObjects.Instance.ECInstanceList comments = MarkupAddin.GetUserComments (null, "Review 1");
            Assert.Single (comments);
            Assert.Equal ("Looks fine", comments[0]["Comment"].StringValue);
            Assert.Equal (Environment.UserName, comments[0]["Reviewer"].StringValue);
            }

        [Fact]
        public void CreatedMarkupTakesTheDefaultsAndItsNameOnce ()
            {
            Session.Instance.OpenDesignFile (m_file);
            CreateMarkupParams parameters = new CreateMarkupParams ();
            parameters.MarkupProps.Name = "Review 2";
            parameters.NoSwitch = true;
            Assert.Equal (0, MarkupAddin.CreateMarkup (parameters));

            MarkupData created = MarkupAddin.GetMarkupData (null, "Review 2");
            Assert.Equal ("Open", created.Status);
            Assert.Equal ("Medium", created.Priority);
            Assert.Equal (Environment.UserName, created.CreatedBy);
            Assert.Equal ("Default", created.ReviewedModelName);

            CreateMarkupParams again = new CreateMarkupParams ();
            again.MarkupProps.Name = "Review 2";
            int status = 0;
            Assert.Contains ("The markup could not be created: Review 2", ErrorsOf (() => status = MarkupAddin.CreateMarkup (again)));
            Assert.NotEqual (0, status);
            }
        }
    }
