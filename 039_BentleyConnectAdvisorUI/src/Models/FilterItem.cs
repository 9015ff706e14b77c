/*
 * Bindable entry for a filter list: a label, a tag and a type string, two counts, a selection
 * flag, an image and an optional content type. Setters compare the new value with the stored one
 * and raise a notification only on change. Image is the exception and notifies on every
 * assignment.
 */
namespace Bentley.Connect.Advisor.UI.Models
{
    using Bentley.Connect.Advisor.Entity.Enums;
    using Bentley.Connect.Advisor.UI.Common;
    using System;
    using System.Windows.Controls;

    public class FilterItem : ViewModelBase
    {
        #region Fields
        private string m_content;
        private string m_type;
        /// <summary>
        /// TotalCount and CurrentCount are set independently; this class does not keep CurrentCount
        /// at or below TotalCount.
        /// </summary>
        private int m_totalCount;
        private int m_currentCount;
        /// <summary>
        /// A display flag only; it changes neither count.
        /// </summary>
        private bool m_showTotalCount;
        private bool m_isSelected;
        /// <summary>
        /// Typed as object, so any value, including null, is accepted without checks.
        /// </summary>
        private object m_image;
        private string m_tag;
        /// <summary>
        /// Nullable, so an item may carry no ContentType at all.
        /// </summary>
        private ContentType? m_itemType;
        #endregion

        #region Properties
        public string Content
        {
            get
            {
                return m_content;
            }

            set
            {
                // String == compares by value, so reassigning equal text raises no notification.
                if (m_content == value) return;
                m_content = value;
                RaisePropertyChanged("Content");
            }
        }

        public string Tag
        {
            get
            {
                return m_tag;
            }

            set
            {
                if (m_tag == value) return;
                m_tag = value;
                RaisePropertyChanged("Tag");
            }
        }

        public string Type
        {
            get
            {
                return m_type;
            }

            set
            {
                if (m_type == value) return;
                m_type = value;
                RaisePropertyChanged("Type");
            }
        }

        public int TotalCount
        {
            get
            {
                return m_totalCount;
            }

            set
            {
                if (m_totalCount == value) return;
                m_totalCount = value;
                RaisePropertyChanged("TotalCount");
            }
        }

        public int CurrentCount
        {
            get
            {
                return m_currentCount;
            }

            set
            {
                if (m_currentCount == value) return;
                m_currentCount = value;
                RaisePropertyChanged("CurrentCount");
            }
        }

        public bool ShowTotalCount
        {
            get
            {
                return m_showTotalCount;
            }

            set
            {
                if (m_showTotalCount == value) return;
                m_showTotalCount = value;
                RaisePropertyChanged("ShowTotalCount");
            }
        }

        public bool IsSelected
        {
            get
            {
                return m_isSelected;
            }

            set
            {
                if (m_isSelected == value) return;
                m_isSelected = value;
                RaisePropertyChanged("IsSelected");
            }
        }

        public object Image
        {
            get
            {
                return m_image;
            }

            set
            {
                // There is no equality check here, so every assignment notifies, even one that
                // passes the same object again.
                m_image = value;
                RaisePropertyChanged("Image");
            }
        }

        public ContentType? ItemType
        {
            get
            {
                return m_itemType;
            }

            set
            {
                // The lifted == treats two nulls as equal and a null against a value as different.
                // Clearing the type therefore notifies once, and clearing it again does not.
                if (m_itemType == value) return;
                m_itemType = value;
                RaisePropertyChanged("ItemType");
            }
        }
        #endregion
    }
}
