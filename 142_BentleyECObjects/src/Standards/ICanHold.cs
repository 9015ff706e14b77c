namespace Bentley.ECObjects.Standards
    {
    /// <summary>
    /// A custom attribute holder that keeps one value of type T in a slot of its own, so
    /// EncapsulatedECCustomAttribute can cache its wrapper there instead of in the holder's
    /// extended data.
    /// </summary>
    public interface ICanHold<T>
        {
        /// <summary>True if a value (possibly null) has been set and not removed.</summary>
        bool TryGet (out T value);

        /// <summary>Stores the value, replacing any earlier one.</summary>
        void Set (T value);

        /// <summary>Empties the slot; <paramref name="value"/> receives the value that was held, or default.</summary>
        void Remove (ref T value);
        }
    }
