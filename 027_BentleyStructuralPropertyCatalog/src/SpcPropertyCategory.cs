/*-----------------------------------------------------------------------*\
 * FILE NAME:	SpcPropertyCategory.cs
 * 
 * CREATED: DEC. 15 2012
 * 
 * PROJECT NAME:	DSG Structural
 * 
 * PURPOSE/NOTES:	Property catalog property category class
\*-----------------------------------------------------------------------*/

namespace Bentley.Structural.PropertyCatalog.Client
{
    /// <summary>
    /// Property Catalog property category class. All are static public standard category names defined in section manuals
    /// client will use these for property grouping 
    /// </summary>
    public static class SpcPropertyCategory
    {
        /// <summary>
        /// Unknown property category.
        /// </summary>
        public static string Unknown = "Unknown";
        /// <summary>
        /// Section common properties category
        /// </summary>
        public static string Common = "Common";
        /// <summary>
        /// Section elastic modulus properties category
        /// </summary>
        public static string Elastic = "Elastic";
        /// <summary>
        /// Section plastic modulus properties category
        /// </summary>
        public static string Plastic = "Plastic";
        /// <summary>
        /// Section design properties category. 
        /// </summary>
        public static string Design = "Design";
        /// <summary>
        /// Section other properties category
        /// </summary>
        public static string Other = "Other";
        /// <summary>
        /// Section geometric properties category
        /// </summary>
        public static string Geometric = "Geometric";
        /// <summary>
        /// Section detail properties category
        /// </summary>
        public static string Detailing = "Detailing";

    } // end class SpcPropertyCategory
}
