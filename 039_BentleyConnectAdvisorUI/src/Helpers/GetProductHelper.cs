/*
 * Loads the product list once, from a CSV in the resources folder, when the class is first used.
 * Each line is split on commas: the first field is parsed as an integer ID and the second is the
 * name. Any exception stops reading without a report and keeps the rows parsed so far. The list is
 * then sorted by name, and the lookups search it in that order.
 */
using Bentley.Connect.Advisor.UI.Models;
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;


namespace Bentley.Connect.Advisor.UI.Helpers
{
    public class GetProductHelper
    {
        /// <summary>
        /// Public and mutable, and GetAllProducts returns this same instance, so every caller
        /// shares and can change one list.
        /// </summary>
        public static List<Product> Products = new List<Product>();

        static GetProductHelper()
        {
            string path = ResourceProvider.GetResourcesPath;
            try
            {
                string line;
                StreamReader theReader = new StreamReader(path + "BentleyProductList.csv");
                {
                    while ((line = theReader.ReadLine()) != null)
                    {
                        // A name that contains a comma keeps only the text before it, and any
                        // fields past the second are ignored.
                        string[] theLine = line.Split(',');
                        List<string> Lines = theLine.ToList<string>();
                        Product prod = new Product();
                        prod.ProductID = Convert.ToInt32(Lines[0]);
                        prod.ProductName = Lines[1];
                        // For example, ID 12 and name "Tool" give "Tool (12)".
                        prod.ProductNameWithId = prod.ProductName + " (" + prod.ProductID + ")";
                        Products.Add(prod);
                    }
                    theReader.Close();
                }
            }
            catch (Exception)
            { }
            // Sorting to list , it happens once so no worries for time consumtion
            Products = Products.OrderBy(prod => prod.ProductName).ToList<Product>();
        }

        public static List<Product> GetAllProducts()
        {
            return Products;
        }

        /// <summary>
        /// Matches on the ID's decimal text, so "12" finds product 12 but "012" does not; returns
        /// null when nothing matches.
        /// </summary>
        public static Product GetProduct(string productId)
        {
            return Products.Where(prod => prod.ProductID.ToString().Equals(productId)).FirstOrDefault();
        }

        /// <summary>
        /// The match is exact and case-sensitive; returns null when nothing matches.
        /// </summary>
        public static Product GetProductByName(string productName)
        {
            return Products.Where(prod => prod.ProductName.Equals(productName)).FirstOrDefault();
        }
    }
}
