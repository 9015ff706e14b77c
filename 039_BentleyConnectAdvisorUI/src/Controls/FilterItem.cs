using System.ComponentModel;
using System.Windows;

namespace Bentley.Connect.Advisor.UI.Controls
{
    /// <summary>
    /// Reperesents filter items.
    /// </summary>
    public class FilterItem : INotifyPropertyChanged
    {
        /// <summary>
        /// content of the filter item.
        /// </summary>
        private string content;

        /// <summary>
        /// total count of the filter item.
        /// </summary>
        private int totalCount;

        /// <summary>
        /// current count of the filter item.
        /// </summary>
        private int currentCount;

        /// <summary>
        /// Indication to show counts.
        /// </summary>
        private bool showCounts;

        /// <summary>
        /// Filter item internal content.
        /// </summary>
        private string internalContent;

        /// <summary>
        /// Gets or sets content of the filter item.
        /// </summary>
        public string Content
        {
            get
            {
                return this.content;
            }

            set
            {
                this.content = value;
                // Every setter in this class raises PropertyChanged even when the value has not
                // changed, so bound views refresh on each assignment.
                this.OnPropertyChanged("Content");
            }
        }

        /// <summary>
        /// Gets or sets total count of the filter item.
        /// </summary>
        public int TotalCount
        {
            get
            {
                return this.totalCount;
            }

            set
            {
                this.totalCount = value;
                this.OnPropertyChanged("TotalCount");
            }
        }

        /// <summary>
        /// Gets or sets current count of the filter item.
        /// </summary>
        public int CurrentCount
        {
            get
            {
                return this.currentCount;
            }

            set
            {
                this.currentCount = value;
                this.OnPropertyChanged("CurrentCount");
            }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to show counts for the filter item or not.
        /// </summary>
        public bool ShowCounts
        {
            get
            {
                return this.showCounts;
            }

            set
            {
                this.showCounts = value;
                this.OnPropertyChanged("ShowCounts");
            }
        }

        /// <summary>
        /// Gets or sets internal content of the filter item.
        /// </summary>
        public string InternalContent
        {
            get
            {
                return this.internalContent;
            }

            set
            {
                this.internalContent = value;
                this.OnPropertyChanged("InternalContent");
            }
        }

        /// <summary>
        /// Tag of the filter item.
        /// </summary>
        private string tag;

        /// <summary>
        /// Gets or sets tag of the filter item.
        /// </summary>
        public string Tag
        {
            get
            {
                return this.tag;
            }

            set
            {
                this.tag = value;
                this.OnPropertyChanged("Tag");
            }
        }

        /// <summary>
        /// Property if is selected or not.
        /// </summary>
        private bool isSelected;

        /// <summary>
        /// Gets or sets a value indicating whether the filter item is selected or not.
        /// </summary>
        public bool IsSelected
        {
            get
            {
                return this.isSelected;
            }

            set
            {
                this.isSelected = value;
                // ComboBoxSimple binds this TwoWay to the item checkbox. Code that sets it updates
                // the view, and a click on the checkbox updates it.
                this.OnPropertyChanged("IsSelected");
            }
        }

        /// <summary>
        /// Image of the filter item.
        /// </summary>
        private object image = string.Empty;

        /// <summary>
        /// Gets or sets image of the filter item.
        /// </summary>
        public object Image
        {
            get
            {
                // The initial empty string is reported as DependencyProperty.UnsetValue. A binding
                // to Image then uses its fallback or default value instead of an empty string.
                if (string.IsNullOrEmpty(this.image.ToString()))
                {
                    return DependencyProperty.UnsetValue;
                }
                else
                {
                    return this.image;
                }
            }

            set
            {
                // Non-string values, null included, are ignored without error. The field therefore
                // always holds a string, and ToString in the getter never sees null.
                if (!(value is string))
                {
                    return;
                }

                this.image = value.ToString();
                this.OnPropertyChanged("Image");                
            }
        }

        /// <summary>
        /// name of the combobox.
        /// </summary>
        private string comboboxName = string.Empty;

        /// <summary>
        /// Gets or sets a value indicating the name of the comboxBox in which this filterItem is available.
        /// </summary>
        public string ComboBoxName
        {
            get
            {   
                return this.comboboxName;
            }

            set
            {
                // Unlike the other setters, this one raises no PropertyChanged. ComboBoxSimple
                // sets it just before raising SelectionChanged.
                this.comboboxName = value;
            }
        }

        /// <summary>
        /// Property changed event.
        /// </summary>
        public event PropertyChangedEventHandler PropertyChanged; 
        
        /// <summary>
        /// On property changed event call.
        /// </summary>
        /// <param name="propName">Property name.</param>
        private void OnPropertyChanged(string propName)
        {
            if (this.PropertyChanged != null)
            {
                this.PropertyChanged(this, new PropertyChangedEventArgs(propName));
            }
        }
    }
}
