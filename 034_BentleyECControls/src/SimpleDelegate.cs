namespace Bentley.EC.Controls
{
    /// <summary>
    /// Defines a simple delegate that returns a bool
    /// </summary>
    public delegate bool SimpleBooleanDelegate();
}
