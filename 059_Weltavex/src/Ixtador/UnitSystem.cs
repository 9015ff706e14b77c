namespace Ixtador
{
    /// <summary>
    /// Unit systems available for display
    /// </summary>
    public enum UnitSystem
    {
        Metric,
        Imperial
    }
}
