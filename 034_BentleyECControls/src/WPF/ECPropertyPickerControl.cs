using System.Windows.Controls;
using System.Windows.Data;
using Bentley.ECObjects.Schema;

namespace Bentley.EC.Controls.WPF
{
    /// <summary>
    /// The property picker: a list of properties grouped by host, schema, class and category as
    /// chosen.
    /// </summary>
    public class ECPropertyPickerControl : UserControl
    {
        public bool GroupByHost { get; set; }

        public bool GroupBySchema { get; set; }

        public bool GroupByClass { get; set; }

        public bool GroupByCategory { get; set; }

        /// <summary>
        /// The first property item under a group, searching sub-groups depth first; groupIndex
        /// grows by one for each group level passed.
        /// </summary>
        public static PropertyPickerItemVM FindFirstItemRecursivelly(CollectionViewGroup group, ref int groupIndex)
        {
            groupIndex++;
            foreach (object item in group.Items)
            {
                PropertyPickerItemVM vm = item as PropertyPickerItemVM;
                if (vm != null)
                    return vm;
                CollectionViewGroup subGroup = item as CollectionViewGroup;
                if (subGroup != null)
                    return FindFirstItemRecursivelly(subGroup, ref groupIndex);
            }
            return null;
        }
    }

    /// <summary>One property of the property picker, with the labels it is grouped under.</summary>
    public class PropertyPickerItemVM
    {
        public PropertyPickerItemVM(IECProperty property, IECClass classForIcon, PropertyHostVM host)
        {
            ECProperty = property;
            ClassForIcon = classForIcon;
            Host = host ?? PropertyHostVM.UnknownHost;
        }

        public IECProperty ECProperty { get; private set; }

        public IECClass ECPropertyClass { get { return ECProperty.ClassDefinition; } }

        public IECClass ClassForIcon { get; private set; }

        public PropertyHostVM Host { get; private set; }

        public string CategoryDisplayLabel { get; set; }

        public string ClassDisplayLabel { get { return ClassForIcon.DisplayLabel; } }

        public string SchemaDisplayLabel { get { return ECPropertyClass.Schema.DisplayLabel; } }
    }
}
