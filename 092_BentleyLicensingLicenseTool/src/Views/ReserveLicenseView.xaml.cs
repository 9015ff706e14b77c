using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using Bentley.Licensing.LicenseTool.Utils.Converters;
using Telerik.Windows.Controls.GridView;

namespace Bentley.Licensing.LicenseTool.Views
{
    public partial class ReserveLicenseView
    {
        /// <summary>
        /// Guards the one-time sort. Loaded can fire again when the view is re-added to the visual
        /// tree, and adding the descriptors a second time would stack duplicate sorts.
        /// </summary>
        private bool _shouldSort = true;

        public ReserveLicenseView()
        {
            InitializeComponent();
            Loaded += SortDefaultOnFirstLoad;
        }

        private void RadGridView_RowLoaded(object sender, RowLoadedEventArgs e)
        {
            // Header and new-item rows have no data item with an Access value to bind to.
            if (e.Row is GridViewHeaderRow || e.Row is GridViewNewRow)
            {
                return;
            }

            // Passes in the row's default background, without any binding left from a previous item.
            e.Row.ClearValue(BackgroundProperty);
            var binding = new Binding("Access") { Converter = new AccessToColorConverter(e.Row.Background, null) };
            e.Row.SetBinding(BackgroundProperty, binding);
        }

        // This is being done at this level because we cannot do it through data binding. Specifically -- we use the same column names in each grid. When one tries to sort
        // based on the "Date" column in the grid, Telerik library knows we're sorting on the column with the same name in both grids. When this should be handled differently
        // per grid.
        private void SortDefaultOnFirstLoad(object sender, RoutedEventArgs e)
        {
            if (_shouldSort)
            {
                _shouldSort = false;

                // Columns are picked by position, so reordering grid columns changes which column
                // each grid sorts on.
                var releasedGridSort = new ColumnSortDescriptor { Column = releasedTable.Columns[4], SortDirection = ListSortDirection.Descending };
                var reservedGridSort = new ColumnSortDescriptor { Column = reservedTable.Columns[1], SortDirection = ListSortDirection.Ascending };
                releasedTable.SortDescriptors.Add(releasedGridSort);
                reservedTable.SortDescriptors.Add(reservedGridSort);
            }
        }
    }
}
