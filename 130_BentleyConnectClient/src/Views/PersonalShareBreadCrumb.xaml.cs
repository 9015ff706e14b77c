/*
 * Code-behind for a breadcrumb user control with no behavior of its own; its constructor only
 * loads the markup-defined content.
 */
using System.Windows.Controls;

namespace Bentley.Connect.Client.Views
{
    /// <summary>
    /// Interaction logic for PersonalShareBreadCrumb.xaml
    /// </summary>
    public partial class PersonalShareBreadCrumb : UserControl
    {
        #region Constructors (1) 

        public PersonalShareBreadCrumb()
        {
            this.InitializeComponent();
        }

        #endregion Constructors 
    }
}
