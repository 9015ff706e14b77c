/*
 * Pairs an update category value with the name shown for it in a view.
 */
using Bentley.Update.Client;
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel
{
    public class UpdateCategoryViewModel : ViewModelBase
    {
        public UpdateCategory Type { get; set; }
        public string DisplayName { get; set; }
    }
}
