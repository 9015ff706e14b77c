namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Called on an IECInstance when the array count changes on an array value
    /// </summary>
    /// <param name="sender">The IECArrayValue whose count has changed</param>
    /// <param name="args">Information about the array and how it changed.</param>
    public delegate void ECArrayCountChangedHandler (object sender, ECArrayCountChangedEventArgs args);
    }
