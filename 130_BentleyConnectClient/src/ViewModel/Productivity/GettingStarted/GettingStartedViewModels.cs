// Written from their callers (GettingStartedExtensions, GettingStartedSeriesListViewModel, ViewModelLocator): the
// getting-started page's product, its series and their steps, as the trials provider (Trials) gives them.
using System.Collections.Generic;
using System.Linq;
using Bentley.Connect.Client.Trials;
using GalaSoft.MvvmLight;

namespace Bentley.Connect.Client.ViewModel.Productivity.GettingStarted
{
    /// <summary>The getting-started page: the product whose series it lists.</summary>
    public class GettingStartedViewModel : ViewModelBase
    {
        GettingStartedProductViewModel m_gettingStartedProd;

        public GettingStartedProductViewModel GettingStartedProd
        {
            get { return m_gettingStartedProd; }
            set { Set(ref m_gettingStartedProd, value); }
        }
    }

    public class GettingStartedProductViewModel : ViewModelBase
    {
        public GettingStartedProductViewModel(ProductGettingStarted product)
        {
            GprID = product.GprID;
            ProductName = product.ProductName;
            Series = (product.Series ?? new List<GettingStartedSeries>()).Select(s => new GettingStartedSeriesViewModel(s)).ToList();
        }

        public int GprID { get; }
        public string ProductName { get; }
        public List<GettingStartedSeriesViewModel> Series { get; }
    }

    public class GettingStartedSeriesViewModel : ViewModelBase
    {
        public GettingStartedSeriesViewModel(GettingStartedSeries series)
        {
            Name = series.Name;
            Series = series.Series;
            Steps = (series.Steps ?? new List<GettingStartedStep>()).Select(s => new GettingStartedStepViewModel(s)).ToList();
        }

        public string Name { get; }
        public int Series { get; }
        public List<GettingStartedStepViewModel> Steps { get; }
    }

    public class GettingStartedStepViewModel : ViewModelBase
    {
        public GettingStartedStepViewModel(GettingStartedStep step)
        {
            Name = step.Name;
            Url = step.Url;
            Order = step.Order;
            Finished = step.Finished;
        }

        public string Name { get; }
        public string Url { get; }
        public int Order { get; }
        public bool Finished { get; }
    }
}
