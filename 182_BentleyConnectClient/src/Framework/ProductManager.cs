/*
 * Looks up a product's display name by id in a latestproducts.xml file beside the executing
 * assembly, returning the id itself when the file or a matching product is absent.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Xml.Linq;

namespace Bentley.Connect.Client.Framework
{
    [Serializable]
    public class ProductManager

    {
        /// <summary>
        /// Gets the default product name.
        /// </summary>
        /// <param name="strProductId">
        /// The str product id.
        /// </param>
        /// <returns>
        /// The get default product name.
        /// </returns>
        public static string GetDefaultProductName(string strProductId)
        {
            string assemblyPath = Path.GetDirectoryName(Assembly.GetExecutingAssembly().CodeBase.Substring(Assembly.GetExecutingAssembly().CodeBase.IndexOf(":///") + 4));
            string strLatestProductFilePath = Path.Combine(assemblyPath, "latestproducts.xml");

            if (!File.Exists(strLatestProductFilePath))
            {
                return strProductId;
            }

            XDocument assetDoc = XDocument.Load(strLatestProductFilePath);

            // Matches product elements in any namespace and at any depth whose id attribute equals
            // the argument; the first match supplies the name.
            var assetProducts = from item in assetDoc.Descendants()

                            where
                            item.Name.LocalName.Equals("product") && item.Attribute("id").Value == strProductId

                            select
                                item;

            if (assetProducts != null && assetProducts.Count() > 0)
            {
                 return assetProducts.First().Attribute("displayname").Value;
            }

            return strProductId;
        }

    }
}
