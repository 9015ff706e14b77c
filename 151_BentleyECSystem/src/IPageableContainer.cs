/*
 * Declares the handler signature for events that report an element of type T loaded by a pageable
 * container.
 */
using Bentley.Serialization;
using Bentley.ECSystem.Repository;
using Bentley.ECSystem.Session;
using ECInstance = Bentley.ECObjects.Instance;

namespace Bentley.ECSystem
    {
	public delegate void OnElementLoadHandler<T> (object container, ElementLoadedEventArgs<T> elementInformation);
	}
