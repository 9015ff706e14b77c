using System.Collections.Generic;
using System.Windows;

namespace Bentley.Licensing.FeatureLevelSelector
{
    /// <summary>
    /// The selector program. Its arguments are the ids of the products to show (all the contract's products when
    /// none is given).
    /// </summary>
    public partial class App : Application
    {
        public static List<int> FilteredProducts { get; } = new List<int>();

        /// <summary>Opened by the user rather than by a product asking for a feature level.</summary>
        public static bool CustomOpen { get; set; }

        protected override void OnStartup(StartupEventArgs e)
        {
            foreach (string arg in e.Args)
            {
                if (int.TryParse(arg, out int productId))
                    FilteredProducts.Add(productId);
            }
            CustomOpen = FilteredProducts.Count == 0;
            base.OnStartup(e);
        }
    }
}
