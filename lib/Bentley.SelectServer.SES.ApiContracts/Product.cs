namespace Bentley.SelectServer.SES.ApiContracts
{
    /// <summary>
    /// A product as the select server names it: product id and feature string.
    /// </summary>
    public class Product
    {
        public int Id { get; set; }

        public string FeatureString { get; set; }
    }
}
