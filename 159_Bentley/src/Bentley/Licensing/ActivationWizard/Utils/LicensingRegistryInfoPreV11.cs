using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Win32;

namespace Bentley.Licensing.ActivationWizard.Utils
{
    /// <summary>
    /// Products that licensing before version 11 recorded as used on this machine: one subkey per product id
    /// under HKLM\SOFTWARE\Bentley\Licensing\Products, with its feature string ("Features") and when it was last
    /// used ("LastUsed", a date).
    /// </summary>
    public class LicensingRegistryInfoPreV11
    {
        private const string ProductsKey = @"SOFTWARE\Bentley\Licensing\Products";

        public int ProductId { get; private set; }

        public string Features { get; private set; }

        public DateTime LastUsed { get; private set; }

        /// <summary>The recorded products last used within the given age.</summary>
        public static IEnumerable<LicensingRegistryInfoPreV11> FilterByAge(TimeSpan age)
        {
            var products = new List<LicensingRegistryInfoPreV11>();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(ProductsKey))
            {
                foreach (string name in key?.GetSubKeyNames() ?? new string[0])
                {
                    using (RegistryKey product = key.OpenSubKey(name))
                    {
                        if (int.TryParse(name, out int id) && DateTime.TryParse(product?.GetValue("LastUsed") as string, out DateTime lastUsed))
                            products.Add(new LicensingRegistryInfoPreV11 { ProductId = id, Features = product.GetValue("Features") as string ?? "", LastUsed = lastUsed });
                    }
                }
            }
            return products.Where(p => DateTime.Now - p.LastUsed <= age);
        }
    }
}
