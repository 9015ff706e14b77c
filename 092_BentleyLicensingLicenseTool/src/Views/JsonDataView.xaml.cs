using Bentley.Licensing.LicenseTool.ViewModels;

namespace Bentley.Licensing.LicenseTool.Views
{
    /// <summary>An event's JSON data, indented.</summary>
    public partial class JsonDataView
    {
        public JsonDataView(string json)
        {
            InitializeComponent();
            var viewModel = new JsonDataViewModel();
            viewModel.SetJson(json);
            DataContext = viewModel;
        }
    }
}
