namespace Bentley.SES.ApiContracts.Core
{
    /// <summary>
    /// The ultimate (top-level customer account) a request is made for: its SAP id and country.
    /// </summary>
    public class Ultimate
    {
        public long SapId { get; set; }

        public string CountryIso { get; set; }
    }
}
