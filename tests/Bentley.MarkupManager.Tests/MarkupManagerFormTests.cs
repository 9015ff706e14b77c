using System;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bentley.DgnPlatform.Store;
using Bentley.Markup;
using Bentley.MicroStation;
using Xunit;

namespace Bentley.MarkupManager.Tests
    {
    /// <summary>The markup manager's window lists the markups of the design file (the example's "Review 1").</summary>
    public class MarkupManagerFormTests
        {
        static System.Collections.Generic.IEnumerable<Control> All (Control parent)
            {
            foreach (Control c in parent.Controls)
                {
                yield return c;
                foreach (Control d in All (c))
                    yield return d;
                }
            }

        [Fact]
        public void MarkupOfTheFileIsListedOnce ()
            {
            string file = Path.Combine (Path.GetTempPath (), Guid.NewGuid () + ".dgn");
            File.Copy (Path.Combine (Path.GetDirectoryName (typeof (MarkupManagerFormTests).Assembly.Location), "markup.dgn"), file);
            try
                {
                Session.Instance.OpenDesignFile (file);
                new MarkupManagerAddIn (IntPtr.Zero);
                using (MarkupManagerForm form = new MarkupManagerForm ())
                    {
                    MarkupData data = MarkupAddin.GetMarkupData (null, "Review 1");
                    form.AddMarkupToList (Path.GetDirectoryName (file), data, false);
                    form.AddMarkupToList (Path.GetDirectoryName (file), data, false);   // listed again: replaces the first

                    ListView list = All (form).OfType<ListView> ().First (l => l.Items.Count > 0);
                    ListViewItem item = list.Items.Cast<ListViewItem> ().Single ();
                    Assert.Equal ("Review 1", item.Text);
                    Assert.Contains (item.SubItems.Cast<ListViewItem.ListViewSubItem> (), s => s.Text == "Open");
                    }
                }
            finally
                {
                Session.Instance.CloseDesignFile ();
                DesignFileData.Open (file).Close ();
                File.Delete (file);
                }
            }
        }
    }
