/*
 * Pairs one update category with the list of update item view models that belong to it. Both
 * getters replace a null field with an empty object, so passing null to the constructor still
 * gives an empty list or a default category, and ToString formats the category's display name into
 * a resource string.
 */
using System.Collections.Generic;
using Bentley.Update.Client;
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel
{
    public class CategorizedUpdateListViewModel : ViewModelBase
    {
        /// <summary>
        /// Set only by the constructor; there is no setter and no change notification.
        /// </summary>
        private List<UpdateItemViewModel> m_updateItems = null;
        private UpdateCategoryViewModel m_category = null;

        public List<UpdateItemViewModel> UpdateItems
        {
            get
            {
                // Creates the empty list on first read when the constructor received null.
                if (m_updateItems == null)
                    m_updateItems = new List<UpdateItemViewModel>();

                return m_updateItems;
            }
        }
        public UpdateCategoryViewModel Category
        {
            get
            {
                // Creates a default category on first read when the constructor received null.
                if (m_category == null)
                    m_category = new UpdateCategoryViewModel();

                return m_category;
            }
        }


        #region Constructor

        public CategorizedUpdateListViewModel(UpdateCategoryViewModel category, List<UpdateItemViewModel> items)
        {
            m_category = category;
            m_updateItems = items;
        }

        #endregion

        public override string ToString()
        {
            // The resource string is used as a format pattern with DisplayName as its first
            // argument.
            return string.Format(Properties.Resources.Automation_UpdateCategory, Category.DisplayName);
        }
    }
}
