namespace Bentley.ECSystem
    {
    /// <summary>
    /// A signature for container event handler delegates that need to correspond to elements loaded by index.
    /// </summary>
    /// <param name="container">The container that has requested the event notification.</param>
    /// <param name="elementInformation">The ElementLoadedEventArgs containing the ElementIndex that was loaded, and the element as a T.</param>
    /// <typeparam name="T">The type of the element in the container that was loaded.</typeparam>
    public delegate void OnElementLoadHandler<T> (object container, ElementLoadedEventArgs<T> elementInformation);
    }
