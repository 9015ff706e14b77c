namespace Bentley.Collections
{
    /// <summary>
    /// An object that carries extended data: named values hung off it, read through ExtendedData and
    /// written through ExtendedDataValueSetter (see NamedValueAccessor).
    /// </summary>
    public interface IExtendable
    {
        IReadAndRemoveNamedValues<object> ExtendedData { get; }
        IAddAndSetNamedValues<object> ExtendedDataValueSetter { get; }
    }
}
