namespace Bentley.Collections
{
    /// <summary>
    /// A bag of named parameters passed along with an operation; create one with ExtendedParameters.Create.
    /// </summary>
    public interface IExtendedParameters : IReadAndRemoveNamedValues<object>, IAddAndSetNamedValues<object>
    {
        /// <summary>Gets (missing key throws KeyNotFoundException) or sets the value stored under key.</summary>
        new object this[string key] { get; set; }
    }
}
