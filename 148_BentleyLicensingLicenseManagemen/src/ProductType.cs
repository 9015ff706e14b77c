namespace Bentley.Licensing.LicenseManagement
{
    /// <summary>
    /// The numbers must stay the same as the product API enum, as the existing comment says.
    /// </summary>
    public enum ProductType // this enum has been redefined from the product API ProductType but ints and names must be kept in sync
    {
        Desktop = 0,
        Client = 1,
        Server = 2,
        // The service's names for the same kinds; None marks a kind it does not map.
        None = -1,
        LocalConnect = Desktop,
        ConnectExtension = Client
    }
}
