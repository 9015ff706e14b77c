using System.Configuration;

namespace Bentley.Connect.Advisor.UI
{
    /// <summary>
    /// Written from its callers: the products of the contextual adviser's config section, keyed by id.
    /// </summary>
    public class ProductElementCollection : ConfigurationElementCollection
    {
        protected override ConfigurationElement CreateNewElement()
        {
            return new ProductElement();
        }

        protected override object GetElementKey(ConfigurationElement element)
        {
            return ((ProductElement)element).Id;
        }
    }
}
