using System.Collections.Generic;
using System.ComponentModel;
using Bentley.ECExchange.Differencing;
using Bentley.ECObjects.Instance;

namespace Bentley.DesignSync.Controls
    {
    /// <summary>One value of a property row: its text, the EC value it came from and the objects it points to.</summary>
    internal class PropertyValue
        {
        public string DisplayValue { get; set; }
        public IECPropertyValue ECPropertyValue { get; set; }
        public HashSet<IECKey> RelatedECKeys { get; set; }
        }

    /// <summary>
    /// A property row: its name, its new and old values and their difference; Index and ParentIndex place it in the tree.
    /// </summary>
    internal class PropertyValueSet
        {
        public PropertyValueSet(int index)
            {
            Index = index;
            NewPropertyValue = new PropertyValue();
            OldPropertyValue = new PropertyValue();
            }

        public int Index { get; private set; }
        public int? ParentIndex { get; set; }
        public string Name { get; set; }
        public PropertyValue NewPropertyValue { get; private set; }
        public PropertyValue OldPropertyValue { get; private set; }
        public DiffStatus DifferencingStatus { get; set; }
        }

    /// <summary>The rows bound to the properties grid.</summary>
    internal class PropertyGridDataItemList : BindingList<PropertyGridDataItem>
        {
        private int m_nextIndex;

        public PropertyGridDataItem CreatePropertyGridDataItem(string name)
            {
            PropertyGridDataItem item = new PropertyGridDataItem(m_nextIndex++) { Name = name };
            Add(item);
            return item;
            }
        }
    }
