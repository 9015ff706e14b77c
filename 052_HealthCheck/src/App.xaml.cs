namespace HealthCheck
{
    /// <summary>
    /// The health check program: its window runs the checks.
    /// </summary>
    public partial class App
    {
    }
}
