/*
 * Value converter that picks an icon for a grouping header in the property picker. It finds the
 * first item under the group and compares the group name with that item's category, class, schema
 * or host label. It returns the matching image from PickerImageHelper, or null for no icon.
 */
using Bentley.EC.Controls.WPF;
using System;
using System.Windows.Data;
using System.Windows.Controls;

namespace Bentley.EC.Controls.WPF
{
    internal class GroupToIconConverter : IValueConverter
    {
        public GroupToIconConverter()
        {
            m_imageHelper = new PickerImageHelper();
        }

        public object Convert(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // PickerControl must be assigned before binding runs; until then no icon is shown.
            if (PickerControl == null)
                return null;

            CollectionViewGroup collectionViewGroup = value as CollectionViewGroup;
            if (collectionViewGroup == null)
                return null;

            int groupIndex = 0;
            PropertyPickerItemVM firstPropertyPickerItemVM = ECPropertyPickerControl.FindFirstItemRecursivelly(collectionViewGroup, ref groupIndex);
            
            if (firstPropertyPickerItemVM == null)
                return null;

            string groupingValue = collectionViewGroup.Name as string;

            if (string.IsNullOrEmpty(groupingValue))
                return null;

            // Checks run in order and the first match wins. Each grouping kind is tried only when
            // its option is on and the value written into groupIndex is within its bound: exactly
            // 1 for category, and at most 2, 3 and 4 for class, schema and host.
            if (PickerControl.GroupByCategory && 1 == groupIndex && groupingValue == firstPropertyPickerItemVM.CategoryDisplayLabel)
                return m_imageHelper.GetLiteralImage("GroupByLabel");

            if (PickerControl.GroupByClass && 2 >= groupIndex && groupingValue == firstPropertyPickerItemVM.ClassDisplayLabel)
                return m_imageHelper.GetClassImage(firstPropertyPickerItemVM.ClassForIcon);                        
            
            if (PickerControl.GroupBySchema && 3 >= groupIndex && groupingValue == firstPropertyPickerItemVM.SchemaDisplayLabel)
                return m_imageHelper.GetSchemaImage(firstPropertyPickerItemVM.ECPropertyClass.Schema);

            if (PickerControl.GroupByHost && 4 >= groupIndex && groupingValue == firstPropertyPickerItemVM.Host.Label)
                return m_imageHelper.GetLiteralImage(firstPropertyPickerItemVM.Host.Icon);
            
            return null;
        }

        public object ConvertBack(object value, Type targetType, object parameter, System.Globalization.CultureInfo culture)
        {
            // Only one-way binding is supported.
            throw new NotSupportedException();
        }

        internal ECPropertyPickerControl PickerControl { get; set; }

        #region Private Area

        private PickerImageHelper m_imageHelper;

        #endregion
    }
}
