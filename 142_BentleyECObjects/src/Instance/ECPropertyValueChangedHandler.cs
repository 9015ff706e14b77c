namespace Bentley.ECObjects.Instance
    {
    /// <summary>
    /// Called on an IECInstance when the value for any member property is changed
    /// </summary>
    /// <param name="sender">The IECPropertyValue who has changed</param>
    /// <param name="args">Information about the property and its new value</param>
    public delegate void ECPropertyValueChangedHandler (object sender, ECPropertyValueChangedEventArgs args);
    }
