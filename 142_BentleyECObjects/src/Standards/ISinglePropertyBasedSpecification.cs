namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// A custom attribute specification that names one property of the class it is applied to
    /// (instance label, business key, global id).
    /// </summary>
    public interface ISinglePropertyBasedSpecification
        {
        /// <summary>Name of the property the specification points at.</summary>
        string PropertyName { get; }
        }
    }
