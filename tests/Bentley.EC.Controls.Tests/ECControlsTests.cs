using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using Bentley.EC.Presentation.View;
using Bentley.ECObjects.Instance;
using Bentley.ECObjects.Schema;
using Bentley.UI.Controls.WinForms;
using Xunit;

namespace Bentley.EC.Controls.Tests
    {
    /// <summary>
    /// Jobs of the part's own controls and helpers: exporting a content table to CSV, paging through records with
    /// the paging control that the grid shows under its rows, the search bar's expanding and searching, marking a
    /// property hidden, and a content list reloaded with other fields.
    /// </summary>
    public class ECControlsTests
        {
        [Fact]
        public void ExportToCsv_QuotesFieldsThatHoldACommaOrAQuote ()
            {
            DataTable table = new DataTable ("Widgets");
            table.Columns.Add ("Name").Caption = "Name";
            table.Columns.Add ("Size").Caption = "Size, mm";
            table.Rows.Add ("widget, large", "10");
            table.Rows.Add ("12\" pipe", "20");
            string fileName = Path.Combine (Path.GetTempPath (), "export_" + Guid.NewGuid ().ToString ("N") + ".csv");
            try
                {
                Assert.True (ExportUtility.ExportToCSV (table, fileName));
                Assert.Equal (new[] { "Name,\"Size, mm\"", "\"widget, large\",10", "\"12\"\" pipe\",20" }, File.ReadAllLines (fileName));
                }
            finally
                {
                File.Delete (fileName);
                }
            }

        [Fact]
        public void PagingControl_KeepsThePageReachedWithItsButtons_WhenTheBoxIsCleared ()
            {
            using (PagingControl paging = new PagingControl ())
                {
                paging.PageCount = 10;
                paging.Value = 1;
                ToolStrip pager = paging.Controls.OfType<ToolStrip> ().Single ();
                ToolStripItem next = pager.Items["m_buttonMoveNext"];
                next.PerformClick ();
                next.PerformClick ();
                Assert.Equal (3, paging.Value);

                // An emptied box stands for the page shown; Next then goes on from there.
                pager.Items["m_textPosition"].Text = string.Empty;
                Assert.Equal (3, paging.Value);
                next.PerformClick ();
                Assert.Equal (4, paging.Value);
                }
            }

        [Fact]
        public void SearchBar_TakesItsHeightWhenExpanded_AndGivesItBackWhenCollapsed ()
            {
            using (SearchBar bar = new SearchBar (null))
                {
                bar.Expanded = true;
                Assert.True (bar.Height > 0);
                bar.Expanded = false;
                Assert.Equal (0, bar.Height);
                }
            }

        [Fact]
        public void SearchBar_SearchWithNoClassToSearch_RaisesTheSearchWithNoQueries ()
            {
            using (SearchBar bar = new SearchBar (null))
                {
                ExecuteSearchEventArgs search = null;
                bar.ExecuteSearch += (sender, e) => search = e;
                bar.StartSearch ();
                Assert.Empty (search.Queries);
                }
            }

        [Fact]
        public void CustomToolTip_ShowsALinkInsideALink ()
            {
            using (Form form = new Form ())
            using (CustomToolTip tip = new CustomToolTip ())
                {
                Label owner = new Label ();
                form.Controls.Add (owner);
                tip.Show ("<a id=\"outer\">see <a id=\"inner\">also</a></a>", owner, owner.Bounds);
                tip.HideToolTip ();
                Assert.True (tip.Width > 0 && tip.Height > 0);
                }
            }

        [Fact]
        public void HideProperty_MarksThePropertyWithTheHideAttribute ()
            {
            ECProperty property = new ECProperty ("Name", Bentley.ECObjects.ECObjects.StringType);
            ECHelper.HideProperty (property);
            Assert.NotNull (property.GetCustomAttributes ("HideProperty"));
            }

        [Fact]
        public void ListObserver_ReloadedWithoutAnImageField_ShowsTheRows ()
            {
            ECClass widget = new ECClass ("Widget");
            widget.Add (new ECProperty ("Name", Bentley.ECObjects.ECObjects.StringType));
            IECInstance instance = widget.CreateInstance ();
            instance["Name"].StringValue = "bolt";
            List<IECInstance> instances = new List<IECInstance> { instance };
            var session = Bentley.ECSystem.Session.SessionManager.CreateSession ();
            Func<bool, ContentGroup> group = withImage =>
                {
                ContentGroup g = new ContentGroup { FieldDisplayInfos = new List<FieldDisplayInfo> () };
                if (withImage)
                    g.FieldDisplayInfos.Add (FieldDisplayInfo.CreateImageFieldByPropertyAccessor ("Icon", "Name"));
                g.FieldDisplayInfos.Add (new FieldDisplayInfo { Name = "Name", Label = "Name", PropertyAccessor = "Name", Visible = true });
                return g;
                };
            using (ListViewEx list = new ListViewEx ())
                {
                InMemoryContentModelAdapter adapter = new InMemoryContentModelAdapter (group (true), session, 1, instances);
                ContentModelObserverList observer = ContentModelObserverList.Observe (adapter, list);
                // The next group has no image field, so no image is looked up in its rows.
                adapter.ContentGroup = group (false);
                observer.ReloadModel ();
                Assert.Equal ("bolt", list.Items[0].Text);
                }
            Bentley.ECSystem.Session.SessionManager.CloseSession (session);
            }
        }
    }
