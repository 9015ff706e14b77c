/*
 * Maps a custom section of the executing assembly's config file to typed classes and exposes its
 * product list, falling back to an empty collection when the section is absent.
 */
using System.Configuration;

namespace Bentley.Connect.Advisor.UI
{
    public class ProductElement : ConfigurationElement
    {
        public ProductElement()
        {
          
        }

        /// <summary>
        /// Each product entry must carry an integer id, which also serves as its key in the
        /// collection.
        /// </summary>
        [ConfigurationProperty("id", IsRequired = true, IsKey = true)]
        public int Id
        {
            get { return (int)this["id"]; }
        }
    }
    public class ContextualAdviserSection : ConfigurationSection
    {
        [ConfigurationProperty("Products")]
        public ProductElementCollection Products
        {
            get { return ((ProductElementCollection)(base["Products"])); }
            set { base["Products"] = (value); }
        }
    }
    public class ContextualAdviserAppSettings
    {
        /// <summary>
        /// Both static fields are read once, when the type is first used; a missing
        /// contextualAdviserAppSettings section leaves _Config null.
        /// </summary>
        public static System.Configuration.Configuration appConfig = ConfigurationManager.OpenExeConfiguration(System.Reflection.Assembly.GetExecutingAssembly().Location);

        public static ContextualAdviserSection _Config = (ContextualAdviserSection)appConfig.GetSection("contextualAdviserAppSettings");

        public static ProductElementCollection GetProducts()
        {
            ProductElementCollection m_ProdArray;
            if (_Config != null)
            {
                m_ProdArray = _Config.Products;
            }
            else
            {
                m_ProdArray = new ProductElementCollection();
            }

            return m_ProdArray;
        }
    }
}
